namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Enumerates the email immediate options.
    /// </summary>
    public enum EmailImmediateOption
    {
        /// <summary>
        /// None is zero, the value an unassigned field holds.
        /// </summary>
        None = 0,

        Incident = 1
    }
}
