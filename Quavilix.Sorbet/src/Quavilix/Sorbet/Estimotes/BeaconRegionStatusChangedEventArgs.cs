namespace Quavilix.Sorbet.Estimotes
{
    using System;

    /// <summary>
    /// Defines a beacon region changed event.
    /// </summary>
    public class BeaconRegionStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether the region has been entered.
        /// </summary>
        /// <value><c>true</c> if is entering; otherwise, <c>false</c>.</value>
        public bool IsEntering { get; }

        /// <summary>
        /// Gets the region that was referenced in the event.
        /// </summary>
        public BeaconRegion Region { get; }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Quavilix.Sorbet.Estimotes.BeaconRegionStatusChangedEventArgs"/> class.
        /// </summary>
        /// <param name="region">The region that has either been entered or exit.</param>
        /// <param name="entering">Whether the region has been entered or exited.</param>
        public BeaconRegionStatusChangedEventArgs(BeaconRegion region, bool entering)
        {
            // Region and direction are fixed here and never change. A false entering flag reports
            // an exit from that region. The region is stored exactly as passed.
            this.Region = region;
            this.IsEntering = entering;
        }
    }
}
