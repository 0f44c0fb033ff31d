/*
 * Enumerates the two themes, with Light at zero as the default value.
 */
namespace Quavilix.Sorbet.Model
{
    public enum Theme
    {
        Light = 0,
        Dark = 1
    }
}
