/*
 * Returns a Theme object through a single parameterless call.
 */
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IThemeService
    {
        Theme GetTheme();
    }
}
