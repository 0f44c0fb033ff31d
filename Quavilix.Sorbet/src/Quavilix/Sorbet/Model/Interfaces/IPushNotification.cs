/*
 * Declares the settable fields of a push notification: id, title, message, badge count, sound, a
 * long type code, grouped, saved and processed flags, and an origin.
 */
using System;

namespace Quavilix.Sorbet.Model.Interfaces
{
    public interface IPushNotification
    {
        int Id { get; set; }
        string Title { get; set; }
        string Message { get; set; }
        int Badge { get; set; }
        string Sound { get; set; }
        long Type { get; set; }
        bool IsGrouped { get; set; }
        bool IsSaved { get; set; }
        bool IsProcessed { get; set; }
        PushNotificationOrigin Origin { get; set; }
    }
}
