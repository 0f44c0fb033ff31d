// The library's resource ids, in the form Xamarin.Android generates for a class library from
// Resources/ (layout, raw, and the ids the layouts declare). The values are the ones the app
// (Quavilix.Custard.Droid, Resources/Resource.designer.cs) gives the same resources, so each id names one resource.
namespace Quavilix.Sorbet.Shared.Droid
{
    [global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource
    {
        public partial class Id
        {
            // aapt resource value: 0x7F050000
            public static int toolbar = 2131034112;

            private Id()
            {
            }
        }

        public partial class Layout
        {
            // aapt resource value: 0x7F030000
            public static int Tabbar = 2130903040;

            // aapt resource value: 0x7F030001
            public static int Toolbar = 2130903041;

            private Layout()
            {
            }
        }

        public partial class Raw
        {
            // aapt resource value: 0x7F040000
            public static int Error = 2130968576;

            // aapt resource value: 0x7F040001
            public static int Success = 2130968577;

            private Raw()
            {
            }
        }
    }
}
