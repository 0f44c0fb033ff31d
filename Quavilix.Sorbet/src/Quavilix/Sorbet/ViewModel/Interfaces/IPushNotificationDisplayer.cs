namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    /// <summary>
    /// Marks a screen that lists the saved push notifications.
    /// </summary>
    public interface IPushNotificationDisplayer
    {
    }
}
