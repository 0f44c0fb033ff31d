// Stands in for Plugin.Geolocator (Xam.Plugin.Geolocator): CrossGeolocator.Current. The GPS is
// the device's, so the host reports the fixes (GeolocatorImplementation.ReportPosition).
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        private static readonly GeolocatorImplementation Implementation = new GeolocatorImplementation();

        public static IGeolocator Current => Implementation;
    }

    /// <summary>
    /// The device's location service. ReportPosition is a new fix: a listener gets it when at
    /// least the minimum time has passed and the minimum distance was covered since the last
    /// update it got (the first fix always); GetPositionAsync gives the latest fix, or waits for
    /// the next one.
    /// </summary>
    public class GeolocatorImplementation : IGeolocator
    {
        private readonly object _gate = new object();
        private Position _lastPosition;
        private Position _lastDelivered;
        private DateTime _lastDeliveredAt;
        private TimeSpan _minimumTime;
        private double _minimumDistance;
        private TaskCompletionSource<Position> _nextPosition = new TaskCompletionSource<Position>(TaskCreationOptions.RunContinuationsAsynchronously);

        public event EventHandler<PositionEventArgs> PositionChanged;

        public bool IsListening { get; private set; }

        /// <summary>
        /// The host sets this directly here, whereas the plugin reads it from the device's location
        /// providers.
        /// </summary>
        public bool IsGeolocationEnabled { get; set; } = true;

        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading)
        {
            if (minimumTime < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(minimumTime));
            if (minimumDistance < 0)
                throw new ArgumentOutOfRangeException(nameof(minimumDistance));

            lock (_gate)
            {
                if (IsListening)
                    throw new InvalidOperationException("Already listening.");

                _minimumTime = minimumTime;
                _minimumDistance = minimumDistance;
                _lastDelivered = null;
                IsListening = true;
            }
            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            lock (_gate)
            {
                IsListening = false;
            }
            return Task.FromResult(true);
        }

        public async Task<Position> GetPositionAsync(TimeSpan? timeout = null)
        {
            if (!IsGeolocationEnabled)
                throw new InvalidOperationException("Location services are off.");

            Task<Position> next;
            lock (_gate)
            {
                if (_lastPosition != null)
                    return _lastPosition;
                next = _nextPosition.Task;
            }

            var limit = timeout ?? Timeout.InfiniteTimeSpan;
            if (await Task.WhenAny(next, Task.Delay(limit)).ConfigureAwait(false) != next)
                throw new TimeoutException("No position was found in time.");

            return await next.ConfigureAwait(false);
        }

        /// <summary>
        /// A new fix from the device. Ignored while location services are off.
        /// </summary>
        public void ReportPosition(Position position)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));
            if (!IsGeolocationEnabled)
                return;

            TaskCompletionSource<Position> waiting;
            var deliver = false;
            var now = DateTime.UtcNow;
            lock (_gate)
            {
                _lastPosition = position;
                waiting = _nextPosition;
                _nextPosition = new TaskCompletionSource<Position>(TaskCreationOptions.RunContinuationsAsynchronously);

                // This stub applies the minimum-time and minimum-distance filter itself. The
                // plugin instead hands both values to Android's location manager, which decides
                // when an update arrives. A waiting GetPositionAsync call still gets every fix,
                // whether or not it passes this filter.
                if (IsListening && (_lastDelivered == null
                    || (now - _lastDeliveredAt >= _minimumTime
                        && DistanceInMeters(_lastDelivered, position) >= _minimumDistance)))
                {
                    _lastDelivered = position;
                    _lastDeliveredAt = now;
                    deliver = true;
                }
            }

            waiting.TrySetResult(position);
            if (deliver)
                PositionChanged?.Invoke(this, new PositionEventArgs(position));
        }

        /// <summary>
        /// Uses the haversine great-circle distance on a sphere with a 6371 km radius. This stands
        /// in for the distance check that Android's location manager would make.
        /// </summary>
        private static double DistanceInMeters(Position a, Position b)
        {
            const double earthRadius = 6371000;
            var dLat = ToRadians(b.Latitude - a.Latitude);
            var dLon = ToRadians(b.Longitude - a.Longitude);
            var h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(ToRadians(a.Latitude)) * Math.Cos(ToRadians(b.Latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * earthRadius * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
