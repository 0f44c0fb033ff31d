// Stands in for Mono.Android's Android.App.Application and Service. Host-settable: the package
// name (Application.Package) and the permissions already granted (Application.GrantedPermissions).
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public class Application : Context
    {
        private Application()
        {
        }

        internal static Application Instance { get; } = new Application();

        public static Context Context => Instance;

        public static string Package { get; set; } =
            (System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "app").ToLowerInvariant();

        public static ISet<string> GrantedPermissions { get; } = new HashSet<string>();

        public override Context ApplicationContext => this;
    }

    public abstract class Service : Context
    {
    }
}
