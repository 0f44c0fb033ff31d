// Stands in for the Estimote SDK's Xamarin binding: beacon packets (plain data the host hands in:
// identity, the power measured at 1 m and the received signal strength), the proximity computed
// from them, and the beacon service's ready callback.
using System;

namespace EstimoteSdk.Recognition.Packets
{
    public class Beacon : Java.Lang.Object
    {
        public Beacon(Java.Util.UUID proximityUUID, int major, int minor, int measuredPower, int rssi)
        {
            ProximityUUID = proximityUUID;
            Major = major;
            Minor = minor;
            MeasuredPower = measuredPower;
            Rssi = rssi;
        }

        public Java.Util.UUID ProximityUUID { get; }

        public int Major { get; }

        public int Minor { get; }

        /// <summary>Signal strength (dBm) expected at 1 m.</summary>
        public int MeasuredPower { get; }

        /// <summary>Signal strength (dBm) received; 0 when unknown.</summary>
        public int Rssi { get; }
    }

    public class Eddystone : Java.Lang.Object
    {
        public Eddystone(int calibratedTxPower, int rssi)
        {
            CalibratedTxPower = calibratedTxPower;
            Rssi = rssi;
        }

        /// <summary>Signal strength (dBm) at 0 m, as Eddystone frames carry it.</summary>
        public int CalibratedTxPower { get; }

        public int Rssi { get; }
    }
}

namespace EstimoteSdk.Observation.Utils
{
    public sealed class Proximity : Java.Lang.Object
    {
        private readonly string _name;

        private Proximity(string name)
        {
            _name = name;
        }

        public static Proximity Unknown { get; } = new Proximity("UNKNOWN");

        public static Proximity Immediate { get; } = new Proximity("IMMEDIATE");

        public static Proximity Near { get; } = new Proximity("NEAR");

        public static Proximity Far { get; } = new Proximity("FAR");

        public override string ToString()
        {
            return _name;
        }
    }
}

namespace EstimoteSdk.Observation.Region
{
    using EstimoteSdk.Observation.Utils;
    using EstimoteSdk.Recognition.Packets;

    public static class RegionUtils
    {
        public static Proximity ComputeProximity(Beacon beacon)
        {
            return FromDistance(beacon.Rssi, beacon.MeasuredPower);
        }

        public static Proximity ComputeProximity(Eddystone eddystone)
        {
            // The power at 1 m is about 41 dBm below the power at 0 m.
            return FromDistance(eddystone.Rssi, eddystone.CalibratedTxPower - 41);
        }

        /// <summary>Log-distance path loss (exponent 2): under 0.5 m is immediate, under 3 m near.</summary>
        private static Proximity FromDistance(int rssi, int powerAtOneMetre)
        {
            if (rssi == 0)
            {
                return Proximity.Unknown;
            }

            var metres = Math.Pow(10, (powerAtOneMetre - rssi) / 20.0);
            return metres < 0.5 ? Proximity.Immediate : metres < 3 ? Proximity.Near : Proximity.Far;
        }
    }
}

namespace EstimoteSdk.Service
{
    public class BeaconManager : Java.Lang.Object
    {
        private BeaconManager()
        {
        }

        public interface IServiceReadyCallback
        {
            void OnServiceReady();
        }
    }
}
