// Stands in for Xamarin.Forms.Platform.Android's Forms class: Init installs the headless platform
// services (Device.PlatformServices: the main thread is Android.OS.Looper's; Device.Info; the
// idiom from the configuration's smallest width) and registers the ISystemResourcesProvider that
// Application needs, so Xamarin.Forms runs with no renderer. ViewInitialized is raised when a
// renderer has set up its view, which only the exported renderers do here (ViewRenderer.cs).
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static global::Android.Content.Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static event System.EventHandler<ViewInitializedEventArgs> ViewInitialized;

        internal static void RaiseViewInitialized(VisualElement view, global::Android.Views.View nativeView)
        {
            ViewInitialized?.Invoke(view, new ViewInitializedEventArgs { View = view, NativeView = nativeView });
        }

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
