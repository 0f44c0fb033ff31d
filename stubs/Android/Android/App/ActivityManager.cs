// Stands in for Mono.Android's Android.App.ActivityManager: the app's task (its live activities,
// the top one last), and the record of what the app started, for the host to read:
// StartedActivities, UserDataCleared. An intent for the activity class on top with
// ActivityFlags.SingleTop is delivered to it (OnNewIntent); any other activity is for the host to
// create from StartedActivities.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public class ActivityManager : Java.Lang.Object
    {
        private readonly List<Activity> _task = new List<Activity>();

        private ActivityManager()
        {
        }

        internal static ActivityManager System { get; } = new ActivityManager();

        public IList<Intent> StartedActivities { get; } = new List<Intent>();

        public bool UserDataCleared { get; private set; }

        public static ActivityManager FromContext(Context context)
        {
            return (ActivityManager)context.GetSystemService(Context.ActivityService);
        }

        public IList<RunningTaskInfo> GetRunningTasks(int maxNum)
        {
            var top = Top;
            var tasks = new List<RunningTaskInfo>();
            if (top != null && maxNum > 0)
            {
                tasks.Add(new RunningTaskInfo(new ComponentName(top.PackageName, top.GetType().FullName)));
            }

            return tasks;
        }

        /// <summary>Android wipes the app's data and ends it; here the request is recorded.</summary>
        public bool ClearApplicationUserData()
        {
            UserDataCleared = true;
            return true;
        }

        internal Activity Top
        {
            get
            {
                lock (_task)
                {
                    return _task.LastOrDefault();
                }
            }
        }

        internal void Add(Activity activity)
        {
            lock (_task)
            {
                _task.Add(activity);
            }
        }

        internal void MoveToTop(Activity activity)
        {
            lock (_task)
            {
                _task.Remove(activity);
                _task.Add(activity);
            }
        }

        internal void Remove(Activity activity)
        {
            lock (_task)
            {
                _task.Remove(activity);
            }
        }

        internal void Start(Intent intent)
        {
            StartedActivities.Add(intent);
            var top = Top;
            if (top != null && intent.ComponentType == top.GetType() && intent.Flags.HasFlag(ActivityFlags.SingleTop))
            {
                Android.OS.Looper.MainLooper.Post(() => top.PerformNewIntent(intent));
            }
        }

        public class RunningTaskInfo : Java.Lang.Object
        {
            internal RunningTaskInfo(ComponentName topActivity)
            {
                TopActivity = topActivity;
            }

            public ComponentName TopActivity { get; }
        }
    }
}
