namespace Quavilix.Sorbet.Estimotes
{
    /// <summary>
    /// Beacon.
    /// </summary>
    public interface IBeacon
    {
        /// <summary>
        /// Gets the proximity.
        /// </summary>
        /// <value>The proximity.</value>
        Proximity Proximity { get; }

        /// <summary>
        /// Gets the minor.
        /// </summary>
        /// <value>The minor.</value>
        ushort Minor { get; }

        /// <summary>
        /// Gets the major number.
        /// </summary>
        /// <value>The major.</value>
        ushort Major { get; }

        /// <summary>
        /// Gets the UID of the device.
        /// </summary>
        /// <value>The UUID.</value>
        string Uuid { get; }
    }
}
