/*
 * Saves one IPushNotification through a single void call.
 */
using Quavilix.Sorbet.Model.Interfaces;

namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IPushNotificationSaver
    {
        void Save(IPushNotification pushNotification);
    }
}
