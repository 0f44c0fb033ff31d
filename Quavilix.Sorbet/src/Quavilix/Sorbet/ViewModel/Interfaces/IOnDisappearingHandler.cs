/*
 * Declares a single OnDisappearing callback for implementers to handle.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IOnDisappearingHandler
    {
        void OnDisappearing();
    }
}
