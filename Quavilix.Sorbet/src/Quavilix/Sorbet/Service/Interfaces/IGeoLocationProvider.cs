/*
 * Declares a location provider: the latest reading's timestamp, position, heading, speed and
 * accuracies, start and stop, an Updated event, and settings and mock-provider flags.
 * IExtendedGeoLocationProvider repeats these members without deriving from this interface.
 */
using Quavilix.Sorbet.Model;
using System;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IGeoLocationProvider
    {
        event EventHandler Updated;
        DateTimeOffset Timestamp { get; set; }
        double Longitude { get; set; }
        double Latitude { get; set; }
        double Altitude { get; set; }
        double Heading { get; set; }
        double Speed { get; set; }
        double Accuracy { get; set; }
        double AltitudeAccuracy { get; set; }
        void Start();
        void Stop();
        bool IsFixed { get; }
        bool LocationServicesOff { get; }
        void DisplayLocationServicesSettings();
        bool MockProviderEnabled { get; set; }
    }
}
