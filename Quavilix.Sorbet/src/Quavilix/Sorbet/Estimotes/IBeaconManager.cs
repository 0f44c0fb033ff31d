namespace Quavilix.Sorbet.Estimotes
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines a beacon manager instance.
    /// </summary>
    public interface IBeaconManager
    {
        /// <summary>
        /// Initialize the beacon manager.<para/>
        /// The <c>BeaconInitStatus</c> indicates whether beacon
        /// manager was able to initialize beacons successfully.
        /// </summary>
        /// <param name="backgroundMonitoring">Whether background monitoring should be enabled.</param>
        /// <returns>The beacon initialize status flag.</returns>
        Task<BeaconInitStatus> Initialize(bool backgroundMonitoring = true);

        /// <summary>
        /// Starts the monitoring for beacon regions specified. Whole iBeacon protocol standard will be
        /// monitored and just to this region will be available events in
        /// <see cref="RegionStatusChanged"/>
        /// </summary>
        /// <param name="region">The beacon region to monitor.</param>
        void StartMonitoring(BeaconRegion region);

        /// <summary>
        /// Stops the monitoring for particular beacon region.
        /// </summary>
        /// <param name="region">The beacon region to stop monitoring.</param>
        void StopMonitoring(BeaconRegion region);

        /// <summary>
        /// Stops all monitoring.
        /// </summary>
        void StopAllMonitoring();

        /// <summary>
        /// Occurs when region status changed. See <see cref="StartMonitoring"/> method for more information.
        /// <see cref="BeaconRegionStatusChangedEventArgs"/> are returned.
        /// </summary>
        event EventHandler<BeaconRegionStatusChangedEventArgs> RegionStatusChanged;

        /// <summary>
        /// Gets the monitoring regions.
        /// </summary>
        /// <value>The monitoring regions.</value>
        IReadOnlyList<BeaconRegion> MonitoringRegions { get; }

        /// <summary>
        /// Asynchronously fetches nearby beacons within given region until passed timeout is not passed.
        /// </summary>
        /// <returns>Nearby beacons</returns>
        /// <param name="region">Beacon region what you are looking for.</param>
        /// <param name="waitTime">Maximum wait time.</param>
        Task<IEnumerable<IBeacon>> FetchNearbyBeacons(BeaconRegion region, TimeSpan? waitTime = null);

        /// <summary>
        /// Starts the ranging. Event <see cref="Ranged"/> is invoked.
        /// </summary>
        /// <param name="region">Beacon region.</param>
        void StartRanging(BeaconRegion region);

        /// <summary>
        /// Stops ranging for particular beacon region.
        /// </summary>
        /// <param name="region">Beacon region.</param>
        void StopRanging(BeaconRegion region);

        /// <summary>
        /// Stops all ranging.
        /// </summary>
        void StopAllRanging();

        /// <summary>
        /// Gets the current ranging regions.
        /// </summary>
        /// <value>The current ranging regions.</value>
        IReadOnlyList<BeaconRegion> RangingRegions { get; }

        /// <summary>
        /// Occurs when beacons are recognized. The collection of currently recognized beacons is passed.
        /// </summary>
        event EventHandler<IEnumerable<IBeacon>> Ranged;
    }
}
