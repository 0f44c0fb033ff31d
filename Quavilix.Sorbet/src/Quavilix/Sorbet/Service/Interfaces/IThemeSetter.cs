/*
 * Sets a theme from any number of colour strings passed as params.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IThemeSetter
    {
        void SetTheme(params string[] colors);
    }
}
