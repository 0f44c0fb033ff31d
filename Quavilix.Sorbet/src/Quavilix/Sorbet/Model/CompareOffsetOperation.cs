namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Defines whether an offset should be added or subract from a time.
    /// </summary>
    public enum CompareOffsetOperation
    {
        /// <summary>
        /// Add is zero, so an unassigned operation reads as Add.
        /// </summary>
        Add = 0,
        Subtract = 1
    }
}
