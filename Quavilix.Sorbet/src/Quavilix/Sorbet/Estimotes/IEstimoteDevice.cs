namespace Quavilix.Sorbet.Estimotes
{
    /// <summary>
    /// Defines an Estimote device.
    /// </summary>
    public interface IEstimoteDevice
    {
        /// <summary>
        /// Gets the Uid of device
        /// </summary>
        /// <value>The Uid.</value>
        string Uuid { get; set; }
    }
}
