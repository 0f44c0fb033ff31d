using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A scheduled reminder (due, late or very late) for a shift item, roster or workload option.
    /// Option says which one; the platform keeps one alarm per option.
    /// </summary>
    public class ShiftItemReminder
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public DateTime BeginTime { get; set; }

        public Guid ShiftItemXmlId { get; set; }

        public PushNotificationType PushNotificationType { get; set; }

        public ShiftItemReminderOption Option { get; set; }
    }
}
