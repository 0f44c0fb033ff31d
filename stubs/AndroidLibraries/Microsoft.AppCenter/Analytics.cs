// Stands in for Microsoft.AppCenter.Analytics: TrackEvent. App Center sends the event to its
// cloud service once started; there is none here, so the event goes nowhere.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
        }
    }
}
