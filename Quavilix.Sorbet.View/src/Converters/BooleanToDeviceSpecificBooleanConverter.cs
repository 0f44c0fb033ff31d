using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    /// <summary>
    /// On the platform named by the parameter (for example "WinPhone") the value passes unchanged;
    /// on every other platform it is inverted, so IsEnabled bound to IsLocked disables a locked
    /// control.
    /// </summary>
    public class BooleanToDeviceSpecificBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var flag = value != null && bool.TryParse(value.ToString(), out bool result) && result;
            return Device.RuntimePlatform == parameter?.ToString() ? flag : !flag;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
