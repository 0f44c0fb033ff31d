// Stands in for Mono.Android's Android.Views: native views (as plain data: id, content
// description), menus, key events, the window manager's display (its rotation is host-settable),
// ViewConfiguration, and the inflation of layout resources into views by android:id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public int Id { get; set; }

        public string ContentDescription { get; set; }

        public Android.OS.IBinder WindowToken { get; } = new Android.OS.Binder();
    }

    public interface IMenu
    {
    }

    public interface IMenuItem
    {
    }

    public enum Keycode
    {
        Back = 4
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }

        public int RepeatCount { get; }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        internal static WindowManager System { get; } = new WindowManager();

        public Display DefaultDisplay { get; } = new Display();
    }

    public sealed class Display : Java.Lang.Object
    {
        internal Display()
        {
        }

        /// <summary>How the device is turned from its natural orientation; set by the host.</summary>
        public SurfaceOrientation Rotation { get; set; } = SurfaceOrientation.Rotation0;
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3
    }

    public class ViewConfiguration : Java.Lang.Object
    {
        private static readonly ViewConfiguration Instance = new ViewConfiguration();

        private ViewConfiguration()
        {
        }

        public static ViewConfiguration Get(Android.Content.Context context)
        {
            return Instance;
        }
    }

    /// <summary>Builds the views of a layout resource: each element becomes the view class of that
    /// name (Java or .NET spelling, any case) or a plain View, with the id its android:id names.</summary>
    internal static class LayoutInflater
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public static IEnumerable<View> Inflate(int layoutResId)
        {
            var document = XDocument.Load(Android.Content.Res.ResourceTable.FindFile(layoutResId));
            foreach (var element in document.Descendants())
            {
                var type = ViewType(element.Name.LocalName);
                var view = (View)Activator.CreateInstance(type, true);
                var id = (string)element.Attribute(AndroidNs + "id");
                if (id != null)
                {
                    view.Id = Android.Content.Res.ResourceTable.FindId("Id", id.Substring(id.IndexOf('/') + 1));
                }

                yield return view;
            }
        }

        private static Type ViewType(string name)
        {
            var candidates = name.Contains(".") ? new[] { name } : new[] { "Android.Views." + name, "Android.Widget." + name };
            return typeof(View).Assembly.GetTypes()
                .FirstOrDefault(t => typeof(View).IsAssignableFrom(t)
                    && candidates.Any(c => string.Equals(t.FullName, c, StringComparison.OrdinalIgnoreCase)))
                ?? typeof(View);
        }
    }
}

namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        private InputMethodManager()
        {
        }

        internal static InputMethodManager System { get; } = new InputMethodManager();

        /// <summary>The soft keyboard; there is none without a screen, so nothing is ever shown.</summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            return false;
        }
    }

    public enum HideSoftInputFlags
    {
        None = 0
    }
}
