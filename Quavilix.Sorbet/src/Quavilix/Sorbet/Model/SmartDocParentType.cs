/*
 * Enumerates smart doc parent kinds; NotSet at zero is the default value.
 */
namespace Quavilix.Sorbet.Model
{
    public enum SmartDocParentType
    {
        NotSet = 0,
        RunSheetJobActivity = 1
    }
}
