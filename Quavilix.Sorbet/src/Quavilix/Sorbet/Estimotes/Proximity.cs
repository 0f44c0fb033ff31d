namespace Quavilix.Sorbet.Estimotes
{
    /// <summary>
    /// Possible estimate beacon proximities.
    /// </summary>
    public enum Proximity
    {
        /// <summary>
        /// The distance to this device is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The device is extremely close to this device; within centimetres.
        /// </summary>
        Immediate = 1,

        /// <summary>
        /// The device is near by
        /// </summary>
        Near = 2,

        /// <summary>
        /// The device is within the maximum read range of this device.
        /// </summary>
        Far = 3
    }
}
