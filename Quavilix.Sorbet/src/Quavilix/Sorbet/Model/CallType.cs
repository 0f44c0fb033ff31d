namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A list of types that can be passed in to a MobileCall to indicate its operation
    /// </summary>
    public enum CallType
    {
        /// <summary>
        /// No member has 7, 8 or 9. PatrolStart and PatrolEnd are 10 and 11.
        /// </summary>
        NotSet = 0,
        ShiftStart = 1,
        ShiftEnd = 2,
        CheckCall = 3,
        Checkpoint = 4,
        SmartForm = 5,
        SmartDoc = 6,
        PatrolStart = 10,
        PatrolEnd = 11,
    }
}
