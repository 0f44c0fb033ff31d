/*
 * One parameterless void method, OnAppearing, called with no arguments.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IOnAppearingHandler
    {
        void OnAppearing();
    }
}
