namespace Quavilix.Sorbet.MangoModel {

    /// <summary>
    /// Options for toggling between data loaded for empoyee as a whole or the job the employee is carrying out
    /// </summary>
    public enum RosterType
    {
        /// <summary>
        /// Default
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// The employee's roster, showing their jobs along with their ranks
        /// </summary>
        IVR = 1,

        /// <summary>
        /// The job's roster, showing all other employees allocated to it
        /// </summary>
        Mobile = 2,

        /// <summary>
        /// A mobile roster having a shared task with another employee (the primary owner)
        /// </summary>
        MobileSharedPrimary = 3,

        /// <summary>
        /// A mobile roster having a shared task with another employee (the secondary owner)
        /// </summary>
        MobileSharedSecondary = 4
    }
}
