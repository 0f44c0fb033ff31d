namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// The possible OS values that a device that runs the appp could run.
    /// </summary>
    public enum OS
    {
        /// <summary>
        /// A device that could fit the pattern for this app but has an unknown OS for some reason.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// A google android platform device. These are flavors include phones, tablets, TV (AndroidTV in some cases) etc.
        /// </summary>
        Android = 1,

        /// <summary>
        /// An iOS device such as a phone, tablet, iPad etc.
        /// </summary>
        iOS = 2,

        /// <summary>
        /// Not used as yet, but the Quavilix.Sorbet system does define this enumeration for other platforms.
        /// There are other Enumerations that could be relevant to this. Currently the ms core platform naming
        /// is used for other areas relating to 'Windows Phone'.
        /// </summary>
        WindowsPhone = 3,

        /// <summary>
        /// Used in some cases to reference 'WindowsPhone' depending on the nature of the reference.  Metioned
        /// as a side effect of laziness in some cases.
        /// </summary>
        Windows8 = 4,

        /// <summary>
        /// Not used as yet, but the Quavilix.Sorbet system does define this enumeration for other platforms.
        /// </summary>
        UWP = 5
    }
}
