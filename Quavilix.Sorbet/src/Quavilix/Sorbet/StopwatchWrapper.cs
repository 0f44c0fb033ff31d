namespace Quavilix.Sorbet
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Small wrapper that starts a stopwatch when created and stops it when disposed.
    /// </summary>
    /// <remarks>Use this by placing it inside a using statement to enclose code you want to time.</remarks>
    public class StopwatchWrapper : IDisposable
    {
        private readonly Stopwatch _stopwatch;
        private readonly string _reference;

        /// <summary>
        /// With no argument, CallerMemberName puts the calling member's name here.
        /// </summary>
        public StopwatchWrapper([CallerMemberName] string reference = null)
        {
            _reference = reference;
            _stopwatch = Stopwatch.StartNew();
        }

        public void Dispose()
        {
            // The elapsed time is only stopped here and is not reported anywhere.
            _stopwatch.Stop();
        }
    }
}
