namespace Quavilix.Sorbet.MangoModel {
    /// <summary>
    /// The values are not in lifecycle order. Nulled (2) sits between Confirmed and InProgress, so
    /// a test like status &gt; Confirmed does not mean the job has started. Unconfirmed is zero,
    /// the default.
    /// </summary>
    public enum RosterStatus
    {
        /// <summary>
        /// The user hasn't confirmed the job to management
        /// </summary>
        Unconfirmed = 0,

        /// <summary>
        /// Management has confirmed that the user should see the job
        /// </summary>
        Confirmed = 1,

        /// <summary>
        /// The user has rejected the job
        /// </summary>
        Nulled = 2,

        /// <summary>
        /// The user has started the job
        /// </summary>
        InProgress = 3,

        /// <summary>
        /// The user has indicated that the job is complete
        /// </summary>
        Completed = 4,

        /// <summary>
        /// The user has released the job back to escalations
        /// </summary>
        Dropping = 5,

        /// <summary>
        /// The user has confirmed the escalations release of the job
        /// </summary>
        Dropped = 6,

        /// <summary>
        /// Legacy system allocation
        /// </summary>
        Scheduled = 7
    }
}
