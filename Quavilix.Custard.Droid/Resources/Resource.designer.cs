// The app's resource ids, in the form Xamarin.Android generates from Resources/ (its own and those
// of the library Quavilix.Sorbet.Shared.Droid): 0x7F, then the type, then the entry in name order. Checked in: Debian's aapt
// cannot compile layouts here without the Android platform's android.jar, which no package serves.
// A new resource takes the next free entry of its type, so existing ids keep their values.
namespace Quavilix.Custard.Droid
{
    [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource
    {
        public partial class Drawable
        {
            // aapt resource value: 0x7F020000
            public const int Icon = 2130837504;

            private Drawable()
            {
            }
        }

        public partial class Id
        {
            // aapt resource value: 0x7F050000
            public const int toolbar = 2131034112;

            private Id()
            {
            }
        }

        public partial class Layout
        {
            // aapt resource value: 0x7F030000
            public const int Tabbar = 2130903040;

            // aapt resource value: 0x7F030001
            public const int Toolbar = 2130903041;

            private Layout()
            {
            }
        }

        public partial class Raw
        {
            // aapt resource value: 0x7F040000
            public const int Error = 2130968576;

            // aapt resource value: 0x7F040001
            public const int Success = 2130968577;

            private Raw()
            {
            }
        }
    }
}
