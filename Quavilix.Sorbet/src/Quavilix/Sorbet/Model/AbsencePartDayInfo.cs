namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Part day info.
    /// </summary>
    public enum AbsencePartDayInfo
    {
        /// <summary>
        /// AllDay is zero, so an unset part-day value reads as AllDay.
        /// </summary>
        AllDay = 0,
        MorningOnly = 1,
        AfternoonOnly = 2
    }
}
