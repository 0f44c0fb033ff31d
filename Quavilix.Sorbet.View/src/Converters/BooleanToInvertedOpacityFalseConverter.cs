/*
 * Maps a bool to an opacity that is zero for false. True gives the numeric parameter, or 1.0
 * without one, and false gives 0.0. A null or non-bool value also yields 0.0, the same as false.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToInvertedOpacityFalseConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = 0.0;
            try
            {
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    if (parameter != null && double.TryParse(parameter.ToString(), out double resultOpacity))
                    {
                        // With parameter "0.6", true returns 0.6 and false returns 0.0. The
                        // parameter is parsed with the current culture.
                        toReturn = result ? resultOpacity : 0.0;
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
            throw new System.NotImplementedException();
        }
    }
}
