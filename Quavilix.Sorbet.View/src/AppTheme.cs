/*
 * Converts hex color strings from AppThemeColorService into Xamarin.Forms colors for the view
 * layer.
 */
using Quavilix.Sorbet.Service;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
    public class AppTheme
    {
        /// <summary>
        /// Expression body re-parses on every read.
        /// </summary>
        public static Color Color => Color.FromHex(AppThemeColorService.Color);
        public static Color AlternativeColor => Color.FromHex(AppThemeColorService.AlternativeColor);
        public static Color HighlightColor => Color.FromHex(AppThemeColorService.HighlightColor);
    }
}
