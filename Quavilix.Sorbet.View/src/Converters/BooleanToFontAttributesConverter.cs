/*
 * Maps a bool to FontAttributes, with the attribute to apply supplied as the converter parameter.
 * It maps back by testing equality with that same parameter. Both directions swallow every failure
 * and return the neutral result: FontAttributes.None going forward and false going back.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToFontAttributesConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = FontAttributes.None;
            try
            {
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    try
                    {
                        // The parameter must be a boxed FontAttributes. Anything else throws and
                        // is caught, so the result stays None even for true.
                        var convertTo = (FontAttributes)parameter;
                        toReturn = result ? convertTo : FontAttributes.None;
                    }
                    catch(System.Exception)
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
            var toReturn = false;
            try
            {
                // FontAttributes is a flags enum, so "Bold, Italic" parses as a combined value. It
                // equals only a parameter holding exactly that combination; against Bold alone it
                // gives false.
                if (System.Enum.TryParse(value.ToString(), out FontAttributes result))
                {
                    try
                    {
                        var convertTo = (FontAttributes)parameter;
                        toReturn = result == convertTo;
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
