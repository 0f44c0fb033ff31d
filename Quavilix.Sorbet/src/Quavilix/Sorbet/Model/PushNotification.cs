using System;
using Quavilix.Sorbet.Model.Interfaces;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A push message or fired reminder. It arrives as JSON or as intent extras (Title, Message,
    /// Type) and is stored locally once saved; Type holds a PushNotificationType value.
    /// </summary>
    public class PushNotification : IPushNotification
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public int Badge { get; set; }

        public string Sound { get; set; }

        public long Type { get; set; }

        public bool IsGrouped { get; set; }

        public bool IsSaved { get; set; }

        public bool IsProcessed { get; set; }

        public PushNotificationOrigin Origin { get; set; }

        /// <summary>
        /// Device local time at which the notification was saved.
        /// </summary>
        public DateTime ReceivedDateTime { get; set; }
    }
}
