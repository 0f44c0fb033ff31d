// Stands in for Xamarin.Forms.Platform.Android's Forms class: Init installs the headless platform
// services (Device.PlatformServices: the main thread is Android.OS.Looper's; Device.Info; the
// idiom from the configuration's smallest width) and registers the ISystemResourcesProvider that
// Application needs, so Xamarin.Forms runs with no renderer. ViewInitialized is raised when a
// renderer creates a native view, which never happens here.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static global::Android.Content.Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

#pragma warning disable CS0067
        public static event System.EventHandler<ViewInitializedEventArgs> ViewInitialized;
#pragma warning restore CS0067

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            Device.SetIdiom(activity.Resources.Configuration.SmallestScreenWidthDp >= 600 ? TargetIdiom.Tablet : TargetIdiom.Phone);
            if (IsInitialized)
            {
                return;
            }

            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            Device.Info = new Platform.Android.AndroidDeviceInfo(activity.Resources.Configuration);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
            IsInitialized = true;
        }
    }

    public class ViewInitializedEventArgs : System.EventArgs
    {
        public VisualElement View { get; internal set; }

        public global::Android.Views.View NativeView { get; internal set; }
    }
}
