namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A list of parent types that the Location can refer to indicating how the Location should be evaluated on the device/server
    /// </summary>
    public enum LocationParentType
    {
        /// <summary>
        /// A default value when the parent it not known
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// The Location was spawned from a begin or end <see cref="Mango.Workforce.Model.Roster"/>
        /// </summary>
        Roster = 1,

        /// <summary>
        /// The Location was spawned from a certain <see cref="Mango.Workforce.Model.RunSheet"/> Job.
        /// </summary>
        RunSheetJob = 2
    }
}
