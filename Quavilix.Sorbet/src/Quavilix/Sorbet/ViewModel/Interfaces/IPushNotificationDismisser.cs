/*
 * Dismisses all push notifications in one call.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IPushNotificationDismisser
    {
        void DismissAll();
    }
}
