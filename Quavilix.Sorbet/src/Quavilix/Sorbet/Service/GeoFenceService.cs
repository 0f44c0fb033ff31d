using Quavilix.Sorbet.Service.Interfaces;
using System;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// Great-circle distances between two latitude/longitude points given in degrees, on a sphere
    /// of the Earth's mean radius.
    /// </summary>
    public class GeoFenceService : IGeoFenceService
    {
        private const double EarthRadiusInMeters = 6371008.8;

        /// <summary>
        /// A point exactly at the threshold counts as within it.
        /// </summary>
        public bool IsWithinThreshold(double latitude1, double longitude1, double latitude2, double longitude2, double threshold)
        {
            return GetDistanceInMeters(latitude1, longitude1, latitude2, longitude2) <= threshold;
        }

        /// <summary>
        /// Haversine formula.
        /// </summary>
        public double GetDistanceInMeters(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            var phi1 = ToRadians(latitude1);
            var phi2 = ToRadians(latitude2);
            var deltaPhi = ToRadians(latitude2 - latitude1);
            var deltaLambda = ToRadians(longitude2 - longitude1);

            var a = Math.Sin(deltaPhi / 2) * Math.Sin(deltaPhi / 2)
                + Math.Cos(phi1) * Math.Cos(phi2) * Math.Sin(deltaLambda / 2) * Math.Sin(deltaLambda / 2);

            return 2 * EarthRadiusInMeters * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
