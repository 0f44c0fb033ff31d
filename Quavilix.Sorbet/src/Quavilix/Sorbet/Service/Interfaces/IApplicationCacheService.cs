/*
 * Declares a single operation that clears the application cache.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IApplicationCacheService
    {
        void ClearApplicationCache();
    }
}
