namespace Quavilix.Sorbet.Estimotes
{
    /// <summary>
    /// Defines an Estimote device.
    /// </summary>
    public class EstimoteDevice : IEstimoteDevice
    {
        /// <summary>
        /// Gets or sets the Uid of device
        /// </summary>
        /// <value>The Uid.</value>
        public string Uuid { get; set; }
    }
}
