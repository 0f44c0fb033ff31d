// Stands in for Microsoft.AppCenter.Analytics: TrackEvent, recorded (TrackedEvents) while the
// service is started, dropped before, as App Center drops them.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static readonly List<TrackedEvent> Events = new List<TrackedEvent>();

        /// <summary>
        /// Every event tracked since Analytics started, oldest first.
        /// </summary>
        public static IReadOnlyList<TrackedEvent> TrackedEvents
        {
            get
            {
                lock (Events)
                {
                    return Events.ToArray();
                }
            }
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.IsStarted(typeof(Analytics)) || string.IsNullOrEmpty(name))
                return;

            lock (Events)
            {
                Events.Add(new TrackedEvent(name, AppCenter.Copy(properties)));
            }
        }
    }

    public class TrackedEvent
    {
        public TrackedEvent(string name, IDictionary<string, string> properties)
        {
            Name = name;
            Properties = properties;
        }

        public string Name { get; }
        public IDictionary<string, string> Properties { get; }
    }
}
