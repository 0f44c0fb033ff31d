namespace Quavilix.Sorbet.View
{
    /// <summary>
    /// How App started: New when nothing was built yet (a fresh process), Resumed when the pages
    /// of a running instance were reused.
    /// </summary>
    public enum StartUpType
    {
        New,
        Resumed
    }
}
