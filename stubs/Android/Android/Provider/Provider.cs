// Stands in for Mono.Android's Android.Provider: global device settings (automatic date and time
// on by default; the host changes them with Settings.Global.PutInt), the location settings screen's
// action, and the contacts data table's URI.
using System.Collections.Generic;
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";

        public static class Global
        {
            public const string AutoTime = "auto_time";
            public const string AutoTimeZone = "auto_time_zone";

            private static readonly Dictionary<string, int> Values = new Dictionary<string, int>
            {
                { AutoTime, 1 },
                { AutoTimeZone, 1 }
            };

            public static int GetInt(ContentResolver cr, string name)
            {
                lock (Values)
                {
                    if (!Values.TryGetValue(name, out var value))
                    {
                        throw new SettingNotFoundException(name);
                    }

                    return value;
                }
            }

            /// <summary>
            /// Any caller can write here; on Android, writing global settings needs the
            /// WRITE_SECURE_SETTINGS permission and otherwise throws a SecurityException.
            /// </summary>
            public static bool PutInt(ContentResolver cr, string name, int value)
            {
                lock (Values)
                {
                    Values[name] = value;
                }

                return true;
            }
        }

        public class SettingNotFoundException : System.Exception
        {
            public SettingNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public static class ContactsContract
    {
        public static class Data
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.contacts/data");
        }
    }
}
