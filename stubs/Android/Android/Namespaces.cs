// Stands in for Mono.Android's Android.Telephony and Android.Util: Quavilix.Sorbet.Shared.Droid imports both namespaces and
// calls nothing in them, so each holds one empty type for the imports to resolve.
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
    }
}

namespace Android.Util
{
    public static class Log
    {
    }
}
