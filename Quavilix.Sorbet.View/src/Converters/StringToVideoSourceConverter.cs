/*
 * Passes the bound text to VideoSource.FromFile for the view's video control; on any exception it
 * tags the error and returns null.
 */
using System;
using System.Globalization;
using Quavilix.Sorbet.View.Controls;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class StringToVideoSourceConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            VideoSource result = null;
            try
            {
                // A null value throws here and is caught, so the binding receives null rather than
                // an exception.
                result = VideoSource.FromFile(value.ToString());
            }
            catch(Exception error)
            {
                error.Tag();
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
