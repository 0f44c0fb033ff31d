namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Modes in which a GPS unit in a device can operate
    /// </summary>
    public enum GpsMode
    {
        /// <summary>
        /// This value should be used in situations where the
        /// GPS mode is not important to the scenario in question
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// In this mode the GPS device is only used if the device is busy anyway for another
        /// reason (this is referred many as 'low power' mode').
        /// </summary>
        Passive = 1,

        /// <summary>
        /// In this mode the GPS device is used accross the board in the app to try to improve the
        /// GPS semsitivity.
        /// </summary>
        Active = 2
    }
}
