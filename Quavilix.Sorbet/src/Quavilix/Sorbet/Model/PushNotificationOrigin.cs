/*
 * Enumerates push notification origins, with zero as the NotSet default.
 */
namespace Quavilix.Sorbet.Model
{
    public enum PushNotificationOrigin
    {
        NotSet = 0,
        Background = 1,
        Foreground = 2
    }
}
