// Stands in for Plugin.Geolocator.Abstractions (Xam.Plugin.Geolocator): the geolocator interface
// and the position that SorbetGeoLocationProvider reads.
using System;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        /// <summary>
        /// Only PositionChanged is declared here; the plugin's interface also has a PositionError
        /// event, so failed fixes are never reported.
        /// </summary>
        event EventHandler<PositionEventArgs> PositionChanged;
        bool IsListening { get; }
        bool IsGeolocationEnabled { get; }
        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading);
        Task<bool> StopListeningAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null);
    }

    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Heading { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public double Accuracy { get; set; }
        public double AltitudeAccuracy { get; set; }
        public double Speed { get; set; }
        public bool IsFromMockProvider { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position ?? throw new ArgumentNullException(nameof(position));
        }

        public Position Position { get; }
    }
}
