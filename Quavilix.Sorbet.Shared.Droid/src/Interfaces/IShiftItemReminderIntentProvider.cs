/*
 * Declares a contract for shift reminders that exposes settable Android pending intents and takes
 * reminders to add or remove.
 */
using Android.App;
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Shared.Droid.Interfaces {
    public interface IShiftItemReminderIntentProvider {
        /// <summary>
        /// Each of the three events (check call, shift start, shift end) has a due, late and very
        /// late intent, nine in all.
        /// </summary>
        PendingIntent DueCheckCallIntent { get; set; }
        PendingIntent LateCheckCallIntent { get; set; }
        PendingIntent VeryLateCheckCallIntent { get; set; }

        PendingIntent DueShiftStartIntent { get; set; }
        PendingIntent LateShiftStartIntent { get; set; }
        PendingIntent VeryLateShiftStartIntent { get; set; }

        PendingIntent DueShiftEndIntent { get; set; }
        PendingIntent LateShiftEndIntent { get; set; }
        PendingIntent VeryLateShiftEndIntent { get; set; }

        void Add(ShiftItemReminder shiftItemReminder);
        void Remove(ShiftItemReminder shiftItemReminder);
    }
}
