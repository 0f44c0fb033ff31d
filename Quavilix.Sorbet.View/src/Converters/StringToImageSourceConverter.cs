/*
 * Builds an image source from Base64 text by decoding it into a memory stream; a null value gives
 * a null image source.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class StringToImageSourceConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource result = null;
            try
            {
                if(value != null)
                {
                    // The lambda runs only when the image asks for the stream, so invalid Base64
                    // throws then, outside this try; error.Tag() only sees exceptions raised while
                    // building the source.
                    result = ImageSource.FromStream(() => {
                        return new MemoryStream(System.Convert.FromBase64String(value.ToString()));
                    });
                }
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
