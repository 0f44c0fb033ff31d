/*
 * Passes an IPushNotification on through one forwarding call.
 */
using Quavilix.Sorbet.Model.Interfaces;

namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IPushNotificationForwarder
    {
        void ForwardPushNotification(IPushNotification pushNotification);
    }
}
