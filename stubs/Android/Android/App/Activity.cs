// Stands in for Mono.Android's Android.App.Activity. Android's part of the lifecycle is done by the
// host through these public entries, which call the protected callbacks in Android's order (a
// missing earlier step is run first, a repeated one is skipped):
//   PerformCreate(Bundle), PerformStart() (OnRestart first after a stop), PerformResume() (then
//   OnWindowFocusChanged(true)), PerformPause(), PerformStop(), PerformDestroy(),
//   PerformNewIntent(Intent) (pausing and resuming a resumed activity around it),
//   PerformActivityResult(int, Result, Intent), PerformWindowFocusChanged(bool).
// The public callbacks (OnKeyDown, OnBackPressed, OnOptionsItemSelected, OnPrepareOptionsMenu,
// OnWindowFocusChanged, OnRequestPermissionsResult) are called by the host directly.
// The permission dialog is Activity.PermissionDialog (default: the user grants); null leaves a
// request unanswered for the host to answer through OnRequestPermissionsResult. Granted permissions
// are kept in Application.GrantedPermissions.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        private readonly Dictionary<int, View> _views = new Dictionary<int, View>();
        private bool _created;
        private bool _started;
        private bool _stopped;
        private bool _resumed;
        private bool _hasFocus;
        private bool _destroyed;

        public static Func<string, bool> PermissionDialog { get; set; } = permission => true;

        public Application Application => Application.Instance;

        public IWindowManager WindowManager => Android.Views.WindowManager.System;

        /// <summary>The focused native view; there are none without a screen.</summary>
        public View CurrentFocus => null;

        public bool IsFinishing { get; private set; }

        public void Finish()
        {
            IsFinishing = true;
        }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                action();
            }
            else
            {
                Looper.MainLooper.Post(action);
            }
        }

        /// <summary>Sends the task to the background: the activity is paused and stopped.</summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            Looper.MainLooper.Post(PerformStop);
            return true;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return _views.TryGetValue(id, out var view) ? view as T : null;
        }

        public Permission CheckSelfPermission(string permission)
        {
            lock (Application.GrantedPermissions)
            {
                return Application.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
            }
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var dialog = PermissionDialog;
            if (dialog == null)
            {
                return;
            }

            var results = permissions
                .Select(p => CheckSelfPermission(p) == Permission.Granted || dialog(p) ? Permission.Granted : Permission.Denied)
                .ToArray();
            lock (Application.GrantedPermissions)
            {
                for (var i = 0; i < permissions.Length; i++)
                {
                    if (results[i] == Permission.Granted)
                    {
                        Application.GrantedPermissions.Add(permissions[i]);
                    }
                }
            }

            Looper.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>Back is taken (it ends in OnBackPressed when released); other keys are not.</summary>
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return keyCode == Keycode.Back;
        }

        /// <summary>Without anything handling it, Back finishes the activity.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        public void PerformCreate(Bundle savedInstanceState)
        {
            if (_created)
            {
                return;
            }

            _created = true;
            ActivityManager.System.Add(this);
            OnCreate(savedInstanceState);
        }

        public void PerformStart()
        {
            if (_started || _destroyed)
            {
                return;
            }

            PerformCreate(null);
            if (_stopped)
            {
                OnRestart();
            }

            _started = true;
            _stopped = false;
            OnStart();
        }

        public void PerformResume()
        {
            if (_resumed || _destroyed)
            {
                return;
            }

            PerformStart();
            _resumed = true;
            ActivityManager.System.MoveToTop(this);
            OnResume();
            PerformWindowFocusChanged(true);
        }

        public void PerformPause()
        {
            if (!_resumed)
            {
                return;
            }

            _resumed = false;
            OnPause();
            PerformWindowFocusChanged(false);
        }

        public void PerformStop()
        {
            if (!_started)
            {
                return;
            }

            PerformPause();
            _started = false;
            _stopped = true;
            OnStop();
        }

        public void PerformDestroy()
        {
            if (!_created || _destroyed)
            {
                return;
            }

            PerformStop();
            _destroyed = true;
            ActivityManager.System.Remove(this);
            OnDestroy();
        }

        /// <summary>Android pauses a resumed activity around a new intent.</summary>
        public void PerformNewIntent(Intent intent)
        {
            var wasResumed = _resumed;
            PerformPause();
            OnNewIntent(intent);
            if (wasResumed)
            {
                PerformResume();
            }
        }

        public void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>Focus comes with resume and goes with pause, or with a dialog over the window.</summary>
        public void PerformWindowFocusChanged(bool hasFocus)
        {
            if (_hasFocus == hasFocus)
            {
                return;
            }

            _hasFocus = hasFocus;
            OnWindowFocusChanged(hasFocus);
        }

        /// <summary>Inflates a layout resource into this activity's views, found by FindViewById.</summary>
        internal void AddLayout(int layoutResId)
        {
            foreach (var view in LayoutInflater.Inflate(layoutResId).Where(v => v.Id != 0))
            {
                _views[view.Id] = view;
            }
        }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }
}
