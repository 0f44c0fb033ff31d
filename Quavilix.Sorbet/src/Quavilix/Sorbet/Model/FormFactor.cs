namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// The major categories of devices that can be used to run the software
    /// </summary>
    public enum FormFactor
    {
        /// <summary>
        /// This mode is used when an error occurs and a fall back to an unset mode is instigated.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// A phone device
        /// </summary>
        Phone = 1,

        /// <summary>
        /// A tablet device
        /// </summary>
        Tablet = 2,

        /// <summary>
        /// A desktop device
        /// </summary>
        Desktop = 3
    }
}
