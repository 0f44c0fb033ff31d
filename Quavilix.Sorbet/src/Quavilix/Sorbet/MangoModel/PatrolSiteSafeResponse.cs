namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Response given by user regarding whether a certain PatrolSite is deemed 'Safe'
    /// </summary>
    public enum PatrolSiteSafeResponse
    {
        /// <summary>
        /// Yes is zero, so an unassigned response reads as Yes.
        /// </summary>
        Yes = 0,
        No = 1
    }
}
