// Stands in for Mono.Android's Android.App.PendingIntent: an intent kept to be sent later (by an
// alarm, a notification tap, NFC dispatch). As on Android, asking again for an equal one (same
// kind, request code, action, data, type and target class) gives the existing one, with its extras
// replaced under UpdateCurrent, or cancels it and gives a new one under CancelCurrent.
// Host entry: Send() starts the activity or sends the broadcast.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
        private static readonly List<PendingIntent> Active = new List<PendingIntent>();
        private readonly bool _broadcast;
        private readonly Context _context;
        private readonly int _requestCode;
        private bool _canceled;

        private PendingIntent(Context context, int requestCode, Intent intent, bool broadcast)
        {
            _context = context;
            _requestCode = requestCode;
            Intent = intent;
            _broadcast = broadcast;
        }

        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(context, requestCode, intent, flags, false);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(context, requestCode, intent, flags, true);
        }

        public void Send()
        {
            if (_canceled)
            {
                throw new CanceledException();
            }

            if (_broadcast)
            {
                _context.SendBroadcast(Intent);
            }
            else
            {
                _context.StartActivity(Intent);
            }
        }

        private static PendingIntent Get(Context context, int requestCode, Intent intent, PendingIntentFlags flags, bool broadcast)
        {
            lock (Active)
            {
                var existing = Active.Find(p => p._broadcast == broadcast && p._requestCode == requestCode && FilterEquals(p.Intent, intent));
                if (existing != null)
                {
                    if (flags.HasFlag(PendingIntentFlags.CancelCurrent))
                    {
                        existing._canceled = true;
                        Active.Remove(existing);
                    }
                    else
                    {
                        if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                        {
                            existing.Intent = intent;
                        }

                        return existing;
                    }
                }

                var created = new PendingIntent(context, requestCode, intent, broadcast);
                Active.Add(created);
                return created;
            }
        }

        private static bool FilterEquals(Intent a, Intent b)
        {
            return a.Action == b.Action && Equals(a.Data, b.Data) && a.Type == b.Type && a.Package == b.Package
                && a.ComponentType == b.ComponentType;
        }

        public class CanceledException : Exception
        {
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x08000000,
        CancelCurrent = 0x10000000
    }
}
