using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    /// <summary>
    /// The other half of BooleanToPlatformSpecificBooleanConverter: passes a busy flag on to the
    /// in-page overlay on the platforms without the native loading popup, and gives false on those
    /// with it.
    /// </summary>
    public class BooleanToInvertedPlatformSpecificBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var flag = value != null && bool.TryParse(value.ToString(), out bool result) && result;
            return !BooleanToPlatformSpecificBooleanConverter.UsesNativeLoadingPopup && flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
