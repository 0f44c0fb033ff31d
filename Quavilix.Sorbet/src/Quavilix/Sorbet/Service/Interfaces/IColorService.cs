/*
 * Declares testing whether a string is a color and choosing a text color for a background.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IColorService
    {
        bool IsColor(string colorAsString);
        string GetTextColor(string backgroundColor);
    }
}
