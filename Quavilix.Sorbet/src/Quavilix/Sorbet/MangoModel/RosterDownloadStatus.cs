namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// A list of possible roster download statuses to help distinguish between different mobile device states
    /// when viewing rosters locally
    /// </summary>
    public enum RosterDownloadStatus
    {
        /// <summary>
        /// To be used as a 'default' status for a roster, indicating it has not had a status explicitly selected as yet
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Assigned to a roster to indicate it is currently new and unviewed by the user on this devivce
        /// </summary>
        New = 1
    }
}
