// Stands in for Microsoft.AppCenter.Crashes: TrackError, recorded (TrackedErrors) while the
// service is started, dropped before, as App Center drops them.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        private static readonly List<TrackedError> Errors = new List<TrackedError>();

        /// <summary>
        /// Every error tracked since Crashes started, oldest first.
        /// </summary>
        public static IReadOnlyList<TrackedError> TrackedErrors
        {
            get
            {
                lock (Errors)
                {
                    return Errors.ToArray();
                }
            }
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.IsStarted(typeof(Crashes)) || exception == null)
                return;

            lock (Errors)
            {
                Errors.Add(new TrackedError(exception, AppCenter.Copy(properties)));
            }
        }
    }

    public class TrackedError
    {
        public TrackedError(Exception exception, IDictionary<string, string> properties)
        {
            Exception = exception;
            Properties = properties;
        }

        public Exception Exception { get; }
        public IDictionary<string, string> Properties { get; }
    }
}
