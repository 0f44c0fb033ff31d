/*
 * Chooses between AppTheme.Color and a faded or transparent form of it. False keeps the colour;
 * true keeps its RGB channels but uses the parameter as alpha. Without a numeric parameter, true
 * gives Color.Transparent, and a null or non-bool value keeps AppTheme.Color.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToInvertedOpacityAppThemeColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = AppTheme.Color;
            try
            {
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    // The parameter is parsed with the invariant culture, so "0.4" means 0.4 under
                    // any device locale. True then yields the theme colour at alpha 0.4.
                    if (parameter != null && double.TryParse(parameter.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double resultOpacity))
                    {
                        toReturn = result ? Color.FromRgba(AppTheme.Color.R, AppTheme.Color.G, AppTheme.Color.B, resultOpacity) : AppTheme.Color;
                    }
                    else
                    {
                        toReturn = result ? Color.Transparent : AppTheme.Color;
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return toReturn;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
