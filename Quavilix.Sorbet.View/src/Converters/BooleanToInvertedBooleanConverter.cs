using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    /// <summary>
    /// Inverts a boolean both ways. A null or unparsable value counts as false, so it gives true.
    /// </summary>
    public class BooleanToInvertedBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value != null && bool.TryParse(value.ToString(), out bool result) && result);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
