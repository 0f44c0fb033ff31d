/*
 * Keeps the latest device position from an IGeolocator and raises Updated whenever that position
 * changes or the location-services switch flips. PositionChanged events and the one-shot
 * Populate() both feed the private Populate(Position). That method copies every field and marks a
 * zero/zero update with a minimum timestamp as invalid. Start must be called to begin listening,
 * and it first asks for location permission; Stop ends listening. While location services are off
 * and the last position is valid, reading Latitude, Longitude or Timestamp overwrites all stored
 * values with a new empty Position before returning them.
 */
using System;
using System.Threading.Tasks;
using Android.Telephony;
using Plugin.Geolocator.Abstractions;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Service.Interfaces;
using Xamarin.Forms;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class SorbetGeoLocationProvider : IExtendedGeoLocationProvider
    {
        private readonly IGeolocator _geoLocator;
        private readonly IAnalyticsService _analyticsService;
        private readonly IExtendedPermissionRequester _permissionRequester;
        private DateTimeOffset _timestamp;
        private double _longitude;
        private double _latitude;
        /// <summary>
        /// Null until LocationServicesOff is first read; after that it holds the last observed
        /// state, which is used to detect changes.
        /// </summary>
        private bool? _locationServicesOff;

        public event EventHandler Updated;

        public SorbetGeoLocationProvider(IGeolocator geoLocator, IAnalyticsService analyticsService, IExtendedPermissionRequester permissionRequester)
        {
            _geoLocator = geoLocator;
            _analyticsService = analyticsService;
            _permissionRequester = permissionRequester;
            // Subscribed for the object's whole lifetime; position events arrive once listening
            // has started.
            geoLocator.PositionChanged += geoLocator_PositionChanged;
        }

        private void geoLocator_PositionChanged(object sender, PositionEventArgs e)
        {
            Populate(e.Position);
        }

        private void Populate(Position position)
        {
            // check if bogus position update from low resolution cell-based services
            if (position.Latitude == 0 && position.Longitude == 0 && position.Timestamp == DateTime.MinValue)
                IsValid = false;
            else
                IsValid = true;

            Latitude = position.Latitude;
            Longitude = position.Longitude;
            Altitude = position.Altitude;
            Heading = position.Heading;
            Timestamp = position.Timestamp;
            Accuracy = position.Accuracy;
            AltitudeAccuracy = position.AltitudeAccuracy;
            Speed = position.Speed;
            MockProviderEnabled = position.IsFromMockProvider;

            // Raised with null args after every write, valid or not, so subscribers must check
            // IsValid themselves.
            Updated?.Invoke(this, null);
        }

        public bool IsValid { get; set; }

        public DateTimeOffset Timestamp
        {
            get
            {
                // Reading this getter can rewrite every field and raise Updated, and so can the
                // LocationServicesOff check it makes first.
                if (LocationServicesOff && IsValid)
                    Populate(new Position());

                return _timestamp;
            }
            set { _timestamp = value; }
        }

        public double Longitude
        {
            get
            {
                if (LocationServicesOff && IsValid)
                    Populate(new Position());

                return _longitude;
            }
            set { _longitude = value; }
        }

        public double Latitude
        {
            get
            {
                if (LocationServicesOff && IsValid)
                    Populate(new Position());

                return _latitude;
            }
            set { _latitude = value; }
        }

        public double Altitude { get; set; }
        public double Heading { get; set; }
        public double Accuracy { get; set; }
        public double Speed { get; set; }
        public double AltitudeAccuracy { get; set; }

        /// <summary>
        /// async void, so callers cannot await it. A denied permission simply leaves the locator
        /// idle, and exceptions are only sent to analytics.
        /// </summary>
        public async void Start()
        {
            try
            {
                var permissionForLocationIsGranted = await _permissionRequester.RequestLocationPermission();

                if (permissionForLocationIsGranted)
                {
                    // Skips StartListeningAsync when already listening, so repeated Start calls
                    // have no further effect.
                    if (!_geoLocator.IsListening)
                    {
                        // Uses a minimum interval of 1 ms and a minimum distance of 10, with
                        // heading included, so updates are limited mainly by distance.
                        await _geoLocator.StartListeningAsync(TimeSpan.FromMilliseconds(1), 10, true);
                    }
                }
            }
            catch (Exception exception)
            {
                _analyticsService.TagException(exception);
            }
        }

        public async void Stop()
        {
            if (_geoLocator.IsListening)
            {
                await _geoLocator.StopListeningAsync();
            }
        }

        /// <summary>
        /// Reads through the property getters, so checking it can trigger the reset those getters
        /// perform.
        /// </summary>
        public bool IsFixed => Latitude != 0 && Longitude != 0 && Timestamp != DateTimeOffset.MinValue;

        public bool LocationServicesOff
        {
            get
            {
                if (!_locationServicesOff.HasValue)
                {
                    _locationServicesOff = !_geoLocator.IsGeolocationEnabled;
                }

                // Compares the cache with the live setting on every read. A change is cached and
                // announced through Updated, while the first read only caches.
                if (_locationServicesOff.Value != !_geoLocator.IsGeolocationEnabled)
                {
                    _locationServicesOff = !_geoLocator.IsGeolocationEnabled;
                    Updated?.Invoke(this, null);
                }

                return _locationServicesOff.Value;
            }
        }

        public void DisplayLocationServicesSettings()
        {
            // Opens the system location settings screen using the Forms activity context.
            global::Xamarin.Forms.Forms.Context.StartActivity(new global::Android.Content.Intent(global::Android.Provider.Settings.ActionLocationSourceSettings));
        }

        public bool MockProviderEnabled { get; set; }

        public async Task Populate()
        {
            try
            {
                if (_geoLocator.IsGeolocationEnabled)
                {
                    // Waits up to 10 seconds for a single fix; a timeout or other error is tagged
                    // and leaves the previous values in place.
                    var position = await _geoLocator.GetPositionAsync(timeout: TimeSpan.FromSeconds(10));
                    Populate(position);
                }
            }
            catch (Exception exception)
            {
                exception.Tag();
            }
        }
    }
}
