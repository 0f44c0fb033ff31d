namespace Quavilix.Sorbet.Model {
    /// <summary>
    /// The single kinds of change that can be made to an absence.
    /// </summary>
    public enum AbsenceChangeType
    {
        /// <summary>
        /// No change
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// An absence was requested
        /// </summary>
        Request = 1,

        /// <summary>
        /// An absence was deleted
        /// </summary>
        Delete = 2
    }
}
