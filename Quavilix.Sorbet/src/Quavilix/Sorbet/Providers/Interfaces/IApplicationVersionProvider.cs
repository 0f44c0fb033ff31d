/*
 * Declares a read-only application version, exposed as a string.
 */
namespace Quavilix.Sorbet.Providers.Interfaces
{
    public interface IApplicationVersionProvider
    {
        string ApplicationVersion { get; }
    }
}
