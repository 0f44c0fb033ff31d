/*
 * Converts Estimote SDK proximity readings into the shared Proximity enum, so beacon and Eddystone
 * packets each give a platform-neutral value in one call through RegionUtils.ComputeProximity and
 * FromNative.
 */
using EstimoteSdk.Observation.Region;
using EstimoteSdk.Recognition.Packets;
using Quavilix.Sorbet.Estimotes;

namespace Quavilix.Sorbet.Shared.Droid.Estimotes
{
    public static class Extensions
    {
        public static Proximity GetProximity(this Eddystone eddystone)
        {
            return RegionUtils.ComputeProximity(eddystone).FromNative();
        }

        public static Proximity GetProximity(this EstimoteSdk.Recognition.Packets.Beacon beacon)
        {
            return RegionUtils.ComputeProximity(beacon).FromNative();
        }

        /// <summary>
        /// The native value is compared against the three known readings in turn; any other value
        /// falls through to Unknown.
        /// </summary>
        public static Proximity FromNative(this EstimoteSdk.Observation.Utils.Proximity prox)
        {
            if (prox == EstimoteSdk.Observation.Utils.Proximity.Far) return Proximity.Far;
            if (prox == EstimoteSdk.Observation.Utils.Proximity.Immediate) return Proximity.Immediate;
            if (prox == EstimoteSdk.Observation.Utils.Proximity.Near) return Proximity.Near;

            return Proximity.Unknown;
        }
    }
}
