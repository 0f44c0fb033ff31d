/*
 * Starts push registration and exposes a completion event, which implementers fire through the
 * raise method.
 */
using System;

namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IPushNotificationRegistrar
    {
        void RegisterForPushNotifications();

        event EventHandler PushNotificationRegistrationCompleted;

        void RaisePushNotificationRegistrationCompleted();
    }
}
