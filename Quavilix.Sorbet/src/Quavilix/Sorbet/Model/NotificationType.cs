namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Summary: The types of notification.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Notification type hasn't been set.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Notification type is a success notification.
        /// </summary>
        Success = 1,

        /// <summary>
        /// Notification type is an error notification.
        /// </summary>
        Error = 2
    }
}
