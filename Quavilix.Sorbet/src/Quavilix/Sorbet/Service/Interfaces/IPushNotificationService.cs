/*
 * Builds a PushNotification object from a JSON string.
 */
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IPushNotificationService
    {
        PushNotification CreateFromJson(string pushNotification);
    }
}
