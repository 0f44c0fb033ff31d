namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// <see cref="Mango.Domain.WorkloadOption.NatureType"/>
    /// </summary>
    public enum WorkloadOptionNatureType
    {
        /// <summary>
        /// Indicates that the type is a roster.
        /// </summary>
        Roster = 0,

        /// <summary>
        /// Indicates that the type is essentially a pattern of rosters that can be quickly inserted.
        /// </summary>
        ShiftPattern = 1
    }
}
