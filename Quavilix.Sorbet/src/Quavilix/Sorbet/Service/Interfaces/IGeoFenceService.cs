/*
 * Declares the distance in meters between two latitude and longitude points, and a test of two
 * points against a threshold.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IGeoFenceService
    {
        bool IsWithinThreshold(double latitude1, double longitude1, double latitude2, double longitude2, double threshold);
        double GetDistanceInMeters(double latitude1, double longitude1, double latitude2, double longitude2);
    }
}
