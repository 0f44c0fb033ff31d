/*
 * A single parameterless void method, HandleBack, with no result.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IBackHandler
    {
        void HandleBack();
    }
}
