/*
 * Turns a bool into a StackOrientation where true means Vertical and false means Horizontal.
 * Horizontal is also the result when the value is null or not a bool. ConvertBack hands the
 * incoming value back unchanged instead of mapping it to a bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToInvertedStackOrientationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = StackOrientation.Horizontal;
            try
            {
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    toReturn = result ? StackOrientation.Vertical : StackOrientation.Horizontal;
                }
            }
            catch (Exception)
            {
            }
            return toReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
