using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    /// <summary>
    /// Passes a busy flag on to the native loading popup (LoadingDialog), which Android and iOS
    /// show. Elsewhere it gives false, and the in-page overlay bound through
    /// BooleanToInvertedPlatformSpecificBooleanConverter shows instead.
    /// </summary>
    public class BooleanToPlatformSpecificBooleanConverter : IValueConverter
    {
        public static bool UsesNativeLoadingPopup =>
            Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var flag = value != null && bool.TryParse(value.ToString(), out bool result) && result;
            return UsesNativeLoadingPopup && flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
