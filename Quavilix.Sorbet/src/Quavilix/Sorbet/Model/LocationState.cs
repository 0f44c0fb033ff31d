namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Represents potential state types for location wrt to when locations can be provided.
    /// </summary>
    public enum LocationState
    {
        /// <summary>
        /// Value indicating no state has been set.
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Value indicating that location sharing is available when the app is closed as well as active.
        /// </summary>
        Always = 1,

        /// <summary>
        /// Value indicating that location sharing is only available when the app is active.
        /// </summary>
        WhileUsing = 2
    }
}
