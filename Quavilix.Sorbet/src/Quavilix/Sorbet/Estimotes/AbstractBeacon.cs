/*
 * Base for beacon readings that holds UUID, proximity, major and minor, all fixed at construction.
 * Equality, hashing and text use only UUID, major and minor, so proximity never affects them.
 */
namespace Quavilix.Sorbet.Estimotes
{
    public abstract class AbstractBeacon : IBeacon
    {
        protected AbstractBeacon(string uuid, Proximity proximity, ushort major, ushort minor)
        {
            Uuid = uuid;
            Proximity = proximity;
            Major = major;
            Minor = minor;
        }

        public ushort Major { get; }

        public ushort Minor { get; }

        public Proximity Proximity { get; }

        public string Uuid { get; }

        public override bool Equals(object obj)
        {
            var beacon = obj as IBeacon;

            if (beacon == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // Works against any IBeacon, not only subclasses. For example, two readings with the
            // same UUID, major 1 and minor 2 but different proximities are equal.
            return Uuid == beacon.Uuid &&
                   Major == beacon.Major &&
                   Minor == beacon.Minor;
        }

        public override int GetHashCode()
        {
            // A null Uuid throws here.
            return Uuid.GetHashCode() +
                   Major.GetHashCode() +
                   Minor.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("[UUID: {0} - Major: {1} - Minor: {2}]", Uuid, Major, Minor);
        }
    }
}
