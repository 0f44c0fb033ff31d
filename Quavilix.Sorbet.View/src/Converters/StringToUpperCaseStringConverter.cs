/*
 * Upper-cases the bound text only when running on the WinPhone platform and passes it through
 * unchanged elsewhere; converting back returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class StringToUpperCaseStringConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws on every platform, since ToString is called in both branches.
            if(Device.RuntimePlatform == "WinPhone")
            {
                return value.ToString().ToUpper();
            }
            else
            {
                return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
