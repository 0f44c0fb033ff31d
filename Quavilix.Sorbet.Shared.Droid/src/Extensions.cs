/*
 * Schedules and cancels Android alarms for shift reminders. Add builds a broadcast intent for the
 * given receiver type, carrying the reminder's notification type, message and title. It sets a
 * one-shot alarm for BeginTime and stores the resulting PendingIntent in the provider slot chosen
 * by the reminder's Option. Remove reads the same slot back and cancels that alarm, so a reminder
 * can only be cancelled after Add has stored its intent. Both methods catch every exception and
 * pass it to Tag with their own name instead of letting it reach the caller.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Shared.Droid.Interfaces;
using System;

namespace Quavilix.Sorbet.Shared.Droid
{
    public static class Extensions
    {
        public static void Add(this ShiftItemReminder shiftItemReminder, IShiftItemReminderIntentProvider shiftItemReminderIntentProvider, Type type)
        {
            try
            {
                // Reminders whose BeginTime is now or already past get no alarm, and their
                // provider slot is left unchanged.
                if (shiftItemReminder.BeginTime > DateTime.Now)
                {
                    var alarmIntent = new Android.Content.Intent(Xamarin.Forms.Forms.Context, type);
                    // The enum travels as its int value under the key "Type".
                    alarmIntent.PutExtra("Type", (int)shiftItemReminder.PushNotificationType);
                    alarmIntent.PutExtra("Message", shiftItemReminder.Message);
                    alarmIntent.PutExtra("Title", shiftItemReminder.Title);

                    var alarmManager = (Android.App.AlarmManager)Xamarin.Forms.Forms.Context.GetSystemService(Android.Content.Context.AlarmService);

                    // The wall-clock gap is turned into an offset on the elapsed clock. For
                    // example, a BeginTime 90 seconds ahead gives 90000 ms, and the alarm is set
                    // for ElapsedRealtime() + 90000.
                    TimeSpan timeFromNow = shiftItemReminder.BeginTime.Subtract(DateTime.Now);
                    long totalMilliSeconds = (long)timeFromNow.TotalMilliseconds;

                    // The request code is the Option value. With CancelCurrent, a matching earlier
                    // PendingIntent (same request code and an equal intent for the same receiver
                    // type) is cancelled and replaced, so re-adding the same option supersedes its
                    // previous alarm.
                    var pendingIntent = Android.App.PendingIntent.GetBroadcast(Xamarin.Forms.Forms.Context, (int)shiftItemReminder.Option, alarmIntent, Android.App.PendingIntentFlags.CancelCurrent);
                    // ElapsedRealtime counts time since boot, so a later wall-clock change does
                    // not shift the alarm. This alarm type also does not wake a sleeping device.
                    alarmManager.Set(Android.App.AlarmType.ElapsedRealtime, Android.OS.SystemClock.ElapsedRealtime() + totalMilliSeconds, pendingIntent);
                    // Storing the intent is what lets Remove find and cancel this alarm later.
                    SetPendingIntent(shiftItemReminder, shiftItemReminderIntentProvider, pendingIntent);
                }
            }
            catch (Exception ex)
            {
                ex.Tag(nameof(Add));
            }
        }

        public static void Remove(this ShiftItemReminder shiftItemReminder, IShiftItemReminderIntentProvider shiftItemReminderIntentProvider)
        {
            try
            {
                var alarmManager = (Android.App.AlarmManager)Xamarin.Forms.Forms.Context.GetSystemService(Android.Content.Context.AlarmService);
                // The value is null when the slot was never set or when Option matches none of the
                // listed flags; in that case nothing is cancelled.
                var pendingIntent = GetPendingIntent(shiftItemReminder, shiftItemReminderIntentProvider);
                if (pendingIntent != null)
                    alarmManager.Cancel(pendingIntent);
            }
            catch (Exception ex)
            {
                ex.Tag(nameof(Remove));
            }
        }

        /// <summary>
        /// The flags are tested in a fixed order and the first match wins. An Option combining
        /// DueCheckCall and LateShiftEnd resolves only to the DueCheckCall slot.
        /// </summary>
        private static Android.App.PendingIntent GetPendingIntent(ShiftItemReminder shiftItemReminder, IShiftItemReminderIntentProvider shiftItemReminderIntentProvider)
        {
            Android.App.PendingIntent pendingIntent = null;

            if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.DueCheckCall))
                pendingIntent = shiftItemReminderIntentProvider.DueCheckCallIntent;
            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.LateCheckCall))
                pendingIntent = shiftItemReminderIntentProvider.LateCheckCallIntent;
            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.VeryLateCheckCall))
                pendingIntent = shiftItemReminderIntentProvider.VeryLateCheckCallIntent;
            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.DueShiftStart))
                pendingIntent = shiftItemReminderIntentProvider.DueShiftStartIntent;
            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.LateShiftStart))
                pendingIntent = shiftItemReminderIntentProvider.LateShiftStartIntent;
            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.VeryLateShiftStart))
                pendingIntent = shiftItemReminderIntentProvider.VeryLateShiftStartIntent;
            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.DueShiftEnd))
                pendingIntent = shiftItemReminderIntentProvider.DueShiftEndIntent;
            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.LateShiftEnd))
                pendingIntent = shiftItemReminderIntentProvider.LateShiftEndIntent;
            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.VeryLateShiftEnd))
                pendingIntent = shiftItemReminderIntentProvider.VeryLateShiftEndIntent;

            return pendingIntent;
        }

        /// <summary>
        /// The flags must be checked in the same order as in GetPendingIntent, or Remove would read
        /// a different slot than the one written here. If Option matches none of the flags, nothing
        /// is stored.
        /// </summary>
        private static void SetPendingIntent(ShiftItemReminder shiftItemReminder, IShiftItemReminderIntentProvider shiftItemReminderIntentProvider, Android.App.PendingIntent pendingIntent)
        {
            if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.DueCheckCall))
                shiftItemReminderIntentProvider.DueCheckCallIntent = pendingIntent;

            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.LateCheckCall))
                shiftItemReminderIntentProvider.LateCheckCallIntent = pendingIntent;

            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.VeryLateCheckCall))
                shiftItemReminderIntentProvider.VeryLateCheckCallIntent = pendingIntent;

            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.DueShiftStart))
                shiftItemReminderIntentProvider.DueShiftStartIntent = pendingIntent;

            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.LateShiftStart))
                shiftItemReminderIntentProvider.LateShiftStartIntent = pendingIntent;

            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.VeryLateShiftStart))
                shiftItemReminderIntentProvider.VeryLateShiftStartIntent = pendingIntent;

            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.DueShiftEnd))
                shiftItemReminderIntentProvider.DueShiftEndIntent = pendingIntent;

            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.LateShiftEnd))
                shiftItemReminderIntentProvider.LateShiftEndIntent = pendingIntent;

            else if (shiftItemReminder.Option.HasFlag(ShiftItemReminderOption.VeryLateShiftEnd))
                shiftItemReminderIntentProvider.VeryLateShiftEndIntent = pendingIntent;
        }
    }
}
