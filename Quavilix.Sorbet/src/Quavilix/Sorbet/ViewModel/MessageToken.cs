/*
 * Tokens that tag message kinds such as action, navigation and alerts; Action is the zero default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum MessageToken
    {
        Action,
        Navigation,
        Process,
        Alert,
        Object,
        Notification,
        NfcResult,
        OnResume,
        PushNotificationAlert
    }
}
