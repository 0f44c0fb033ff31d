/*
 * Declares an application identifier enumeration and a location provider contract. The contract
 * holds the last reading's values and offers start, stop, an Updated event, settings access and an
 * asynchronous Populate.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Providers.Interfaces;
using System;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Providers
{
    public enum ApplicationIdentifier
    {
        NotSet = 0,
        STPOD = 1,
        Custard = 2,
        Sorbet = 3,
        Cherry = 4
    }

    /// <summary>
    /// Has the same members as IGeoLocationProvider plus Populate but does not derive from it, so
    /// neither type converts to the other.
    /// </summary>
    public interface IExtendedGeoLocationProvider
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
        Task Populate();
    }
}
