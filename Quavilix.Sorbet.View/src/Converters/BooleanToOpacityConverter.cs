/*
 * Maps a bool to an opacity that dims when false. True gives 1.0, and false gives the numeric
 * parameter, or 0.0 without one. A null or non-bool value leaves full opacity. ConvertBack reads
 * the opacity as a number and reports true only for exactly 1.0.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToOpacityConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = 1.0;
            try
            {
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    if (parameter != null && double.TryParse(parameter.ToString(), out double resultOpacity))
                    {
                        toReturn = result ? 1.0 : resultOpacity;
                    }
                    else
                    {
                        toReturn = result ? 1.0 : 0.0;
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
            var toReturn = false;
            try
            {
                if (double.TryParse(value.ToString(), out double result))
                {
                    // The comparison is exact, so 1.0 gives true. 0.99, a dimmed 0.5, or text that
                    // is not a number all give false.
                    toReturn = result == 1.0;
                }
            }
            catch (System.Exception)
            {
            }
            return toReturn;
        }
    }
}
