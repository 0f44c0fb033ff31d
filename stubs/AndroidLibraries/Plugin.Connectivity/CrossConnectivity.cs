// Stands in for Plugin.Connectivity (Xam.Plugin.Connectivity): CrossConnectivity.Current, which
// Quavilix.Sorbet.Shared.Droid registers in the container; no member of it is called.
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation : IConnectivity
    {
    }
}
