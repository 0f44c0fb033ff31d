// Stands in for Mono.Android's Android.OS.Build and SystemClock. The device's API level is a
// setting the host may change (Build.VERSION.SdkInt, default Android 9).
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public enum BuildVersionCodes
    {
        JellyBeanMr1 = 17,
        M = 23,
        O = 26,
        P = 28
    }

    public static class SystemClock
    {
        private static readonly System.Diagnostics.Stopwatch SinceBoot = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>Milliseconds since the stand-in "booted" (first use), a clock that never jumps.</summary>
        public static long ElapsedRealtime()
        {
            return SinceBoot.ElapsedMilliseconds;
        }
    }
}
