// Stands in for Microsoft.AppCenter.Crashes: TrackError. App Center sends the error to its cloud
// service once started; there is none here, so the error goes nowhere.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
        }
    }
}
