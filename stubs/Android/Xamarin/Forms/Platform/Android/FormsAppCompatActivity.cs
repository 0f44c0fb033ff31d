// Stands in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity hosting a
// Forms Application. LoadApplication makes it Application.Current; the activity's lifecycle drives
// the application's (start after the first OnStart, sleep on OnStop, resume on the next OnStart),
// and Back goes to the application's main page first. OnCreate inflates ToolbarResource (when set)
// so its views are found by FindViewById. The application's views get their exported renderers
// (ViewRenderer.cs).
using System;
using global::Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        private Application _application;
        private bool _started;
        private bool _sleeping;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ToolbarResource != 0)
            {
                AddLayout(ToolbarResource);
            }
        }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            global::Xamarin.Forms.Application.SetCurrentApplication(application);
            Renderers.Attach(application, this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application == null)
            {
                return;
            }

            if (!_started)
            {
                _started = true;
                _application.SendStart();
            }
            else if (_sleeping)
            {
                _sleeping = false;
                _application.SendResume();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_application != null && _started && !_sleeping)
            {
                _sleeping = true;
                _application.SendSleep();
            }
        }

        public override void OnBackPressed()
        {
            if (_application?.MainPage?.SendBackButtonPressed() == true)
            {
                return;
            }

            base.OnBackPressed();
        }
    }
}
