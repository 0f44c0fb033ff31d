/*
 * Exposes availability checks, notification channel creation and its channel id, and a call that
 * assigns the push registration id.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IRemoteNotificationsService
    {
        bool IsAvailable();

        void CreateNotificationChannel();

        bool IsChannelIdAvailable();

        string ChannelId { get; }

        void AssignPushRegistrationId();
    }
}
