/*
 * Maps a bool to one of two texts held on Service.TermValue, the true text or the false text.
 * Convert and ConvertBack perform the same mapping from a bool-like input. The false text is the
 * result whenever the input is null or not a bool.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToWebSiteAlertConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = Service.TermValue.WebSiteAlertFalseText;
            try
            {
                // The null check keeps Convert out of the outer catch. ConvertBack has no such
                // check; a null there throws and is caught, with the same false-text result.
                if (value != null && bool.TryParse(value.ToString(), out bool result))
                {
                    try
                    {
                        // The inner catch keeps the false text if reading either TermValue
                        // property throws.
                        toReturn = result ? Service.TermValue.WebSiteAlertTrueText : Service.TermValue.WebSiteAlertFalseText;
                    }
                    catch (System.Exception)
                    {
                        // Do Nothing - Bad Conversion
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return toReturn;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = Service.TermValue.WebSiteAlertFalseText;
            try
            {
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    try
                    {
                        toReturn = result ? Service.TermValue.WebSiteAlertTrueText : Service.TermValue.WebSiteAlertFalseText;
                    }
                    catch (System.Exception)
                    {
                        // Do Nothing - Bad Conversion
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return toReturn;
        }
    }
}
