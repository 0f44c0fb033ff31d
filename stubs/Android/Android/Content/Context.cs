// Stands in for Mono.Android's Android.Content.Context: system services, starting activities and
// broadcast receivers. Started activities are recorded on the ActivityManager
// (GetSystemService(ActivityService)) for the host to read; broadcasts are delivered on the main
// thread to the receivers registered for their action, or to the receiver class they name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string NotificationService = "notification";

        private static readonly List<Registration> Receivers = new List<Registration>();

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual string PackageName => Android.App.Application.Package;

        public Res.Resources Resources => Res.Resources.App;

        public ContentResolver ContentResolver => ContentResolver.App;

        /// <summary>The system service of that name ("notification", "alarm", "activity",
        /// "connectivity", "input_method"); null for any other name.</summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ActivityService:
                    return Android.App.ActivityManager.System;
                case AlarmService:
                    return Android.App.AlarmManager.System;
                case ConnectivityService:
                    return Android.Net.ConnectivityManager.System;
                case NotificationService:
                    return Android.App.NotificationManager.System;
                case "input_method":
                    return Android.Views.InputMethods.InputMethodManager.System;
                // Any other name, such as "location" or "power", gives null here, while Android
                // returns that service.
                default:
                    return null;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            Android.App.ActivityManager.System.Start(intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers)
            {
                Receivers.Add(new Registration(receiver, filter, this));
            }

            // Always null here. Android returns the last sticky broadcast that matches the filter,
            // such as the battery status.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers)
            {
                if (Receivers.RemoveAll(r => r.Receiver == receiver) == 0)
                {
                    throw new ArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        public virtual void SendBroadcast(Intent intent)
        {
            var targets = new List<KeyValuePair<BroadcastReceiver, Context>>();
            // Any BroadcastReceiver subclass named by the intent is created and called here,
            // whether or not it carries BroadcastReceiverAttribute. Android delivers only to
            // receivers declared in the manifest.
            if (intent.ComponentType != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.ComponentType))
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(intent.ComponentType);
                targets.Add(new KeyValuePair<BroadcastReceiver, Context>(receiver, ApplicationContext));
            }
            else
            {
                lock (Receivers)
                {
                    targets.AddRange(Receivers.Where(r => r.Filter.Matches(intent.Action, intent.Data))
                        .Select(r => new KeyValuePair<BroadcastReceiver, Context>(r.Receiver, r.Context)));
                }
            }

            foreach (var target in targets)
            {
                var pair = target;
                Android.OS.Looper.MainLooper.Post(() => pair.Key.OnReceive(pair.Value, intent));
            }
        }

        private sealed class Registration
        {
            public Registration(BroadcastReceiver receiver, IntentFilter filter, Context context)
            {
                Receiver = receiver;
                Filter = filter;
                Context = context;
            }

            public BroadcastReceiver Receiver { get; }

            public IntentFilter Filter { get; }

            public Context Context { get; }
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}
