/*
 * Declares one Unsubscribe call for implementers to detach their subscriptions.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IUnsubscribe
    {
        void Unsubscribe();
    }
}
