/*
 * Wraps an Estimote SDK beacon packet as an IBeacon. Its identity fields are read from the packet
 * on each access, while proximity is computed once when the wrapper is made.
 */
using Quavilix.Sorbet.Estimotes;

namespace Quavilix.Sorbet.Shared.Droid.Estimotes
{
    public class Beacon : IBeacon
    {
        private readonly EstimoteSdk.Recognition.Packets.Beacon beacon;

        public Beacon(EstimoteSdk.Recognition.Packets.Beacon beacon)
        {
            this.beacon = beacon;

            // Proximity is a snapshot taken here; only code in this assembly can update it
            // afterwards.
            Proximity = beacon.GetProximity();
        }

        public string Uuid => beacon.ProximityUUID.ToString();

        public ushort Major => (ushort)beacon.Major;

        public ushort Minor => (ushort)beacon.Minor;

        internal System.DateTime LastPing { get; set; }

        public Proximity Proximity { get; internal set; }
    }
}
