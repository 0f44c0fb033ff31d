/*
 * Gives true when the bound value's text names the same TagWriterMode as the converter parameter,
 * which must already be a TagWriterMode value rather than text; every other case, failures
 * included, gives false.
 */
using System;
using System.Globalization;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class TagWriterModeToBooleanConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;

            try
            {
                TagWriterMode stringTagWriterMode;
                // Unlike most converters here this parse is case-sensitive; a null value throws
                // and is swallowed by the outer catch.
                if (Enum.TryParse(value.ToString(), out stringTagWriterMode))
                {
                    try
                    {
                        // A string or null parameter fails this unboxing cast, and the inner catch
                        // leaves the result false.
                        TagWriterMode providedTagWriterMode = (TagWriterMode)parameter;
                        result = (stringTagWriterMode == providedTagWriterMode);
                    }
                    catch (Exception)
                    { 
                    }
                }
            }
            catch (Exception)
            {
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
