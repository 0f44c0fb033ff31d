namespace Quavilix.Sorbet.Estimotes
{
    using System;

    /// <summary>
    /// Defines a beacon region.
    /// </summary>
    public class BeaconRegion
    {
        /// <summary>
        /// Gets the UUID of beacons to recognize in this region.
        /// </summary>
        public string Uuid { get; }

        /// <summary>
        /// Gets the tag to give this region.
        /// </summary>
        public string Identifier { get; }

        /// <summary>
        /// Gets the major number of beacons to recognize.
        /// </summary>
        public ushort? Major { get; }

        /// <summary>
        /// Gets the minor number beacons to recognize.
        /// </summary>
        public ushort? Minor { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Quavilix.Sorbet.Estimotes.BeaconRegion"/> class.
        /// </summary>
        /// <param name="identifier">An identifier to tag this region with.</param>
        /// <param name="uuid">Uuid.</param>
        /// <param name="major">Major identifier to locate within a UUID.</param>
        /// <param name="minor">Minor identifier to look for.</param>
        public BeaconRegion(string identifier, string uuid, ushort? major = null, ushort? minor = null)
        {
            // Values are stored as given. Uuid must be non-null before Equals or GetHashCode is
            // called, because both use it directly.
            this.Identifier = identifier;
            this.Uuid = uuid;
            this.Major = major;
            this.Minor = minor;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Quavilix.Sorbet.Estimotes.BeaconRegion"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="Quavilix.Sorbet.Estimotes.BeaconRegion"/>.</returns>
        public override string ToString()
        {
            // A null Major or Minor prints as 0, so a region with no major prints the same as one
            // with major 0.
            return string.Format("[UUID: {0} - Identifier: {1} - Major: {2} - Minor: {3}]", this.Uuid, this.Identifier, this.Major.GetValueOrDefault(), this.Minor.GetValueOrDefault());
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="Quavilix.Sorbet.Estimotes.BeaconRegion"/>.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with the current <see cref="Quavilix.Sorbet.Estimotes.BeaconRegion"/>.</param>
        /// <returns><c>true</c> if the specified <see cref="object"/> is equal to the current
        /// <see cref="Quavilix.Sorbet.Estimotes.BeaconRegion"/>; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            BeaconRegion other = obj as BeaconRegion;
            if (other == null)
            {
                return false;
            }

            // This is a reference comparison, because this class defines no == operator.
            if (this == other)
            {
                return true;
            }

            // Identifier takes no part in equality. UUIDs match ignoring case, so "ab" equals
            // "AB".
            if (!this.Uuid.Equals(other.Uuid, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // If we get this far, we can test Major/Minor for null
            if (this.Major != other.Major)
            {
                return false;
            }

            if (this.Minor != other.Minor)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="Quavilix.Sorbet.Estimotes.BeaconRegion"/> object.
        /// </summary>
        /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // This must stay consistent with Equals: the Uuid is compared case-insensitively and
            // Identifier is ignored. Because the values are added, Major 1/Minor 2 and Major
            // 2/Minor 1 give the same hash, and Equals then tells them apart.
            int hashCode = StringComparer.OrdinalIgnoreCase.GetHashCode(this.Uuid);

            if (this.Major != null)
            {
                hashCode += this.Major.Value.GetHashCode();
            }

            if (this.Minor != null)
            {
                hashCode += this.Minor.Value.GetHashCode();
            }

            return hashCode;
        }
    }
}
