/*
 * Maps a bool to an opacity where true dims the element. True gives the numeric parameter, or 0.0
 * without one, and false always gives 1.0. A null value, or one that is not a bool, yields 0.0.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToInvertedOpacityConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = 0.0;
            try
            {
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    // The parameter is read with the current culture. With "0.5", true returns 0.5
                    // while false still returns 1.0.
                    if(parameter != null && double.TryParse(parameter.ToString(), out double resultOpacity))
                    {
                        toReturn = result ? resultOpacity : 1.0;
                    }
                    else
                    {
                        toReturn = result ? 0.0 : 1.0;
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
