/*
 * Enumerates population kinds; zero is NotSet, the default for an uninitialised field.
 */
namespace Quavilix.Sorbet.Model
{
    public enum PopulationType
    {
        NotSet = 0,
        Keys = 1
    }
}
