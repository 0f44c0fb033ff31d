/*
 * Reverses the inverted object-to-opacity mapping: a null value gets opacity 1.0, and any non-null
 * value gets the numeric parameter, or 0.0 without one. With parameter "0.4", a bound object gives
 * 0.4. The parameter is read with the current culture.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class ObjectToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = 1.0;
            try
            {
                if (parameter != null && double.TryParse(parameter.ToString(), out double result))
                {
                    toReturn = value == null ? 1.0 : result;
                }
                else
                {
                    toReturn = value == null ? 1.0 : 0.0;
                }
            }
            catch (Exception)
            {
            }
            return toReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
