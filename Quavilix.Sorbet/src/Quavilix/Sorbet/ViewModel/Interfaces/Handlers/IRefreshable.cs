/*
 * One parameterless void method, Refresh, taking no arguments and returning nothing.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IRefreshable
    {
        void Refresh();
    }
}
