namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// The modes in which the navigation model can operate
    /// </summary>
    public enum NavigationMode
    {
        /// <summary>
        /// This mode is used when an error occurs and a fall back to an unset mode is instigated.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Cycle through the messages until there are none left.
        /// </summary>
        Looping = 1
    }
}
