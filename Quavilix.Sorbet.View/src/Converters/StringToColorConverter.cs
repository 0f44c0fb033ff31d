/*
 * Turns colour text from a binding into a Xamarin.Forms Color: text starting with "#" is read as
 * hex, "Accent" gives the platform accent colour, and other names go through the Forms colour type
 * converter. Empty text, null, unreadable text and any exception give Color.Default, and
 * converting back returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class StringToColorConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if(value != null)
                {
                    var stringValue = value.ToString();

                    if(stringValue.StartsWith("#"))
                    {
                        return Color.FromHex(value.ToString());
                    }
                    else
                    {
                        switch(stringValue)
                        {
                            // Empty text is answered directly rather than being handed to the type
                            // converter.
                            case "":
                                return Color.Default;

                            case "Accent":
                                return Color.Accent;

                            default:
                                // Named colours such as "Red" are read here; if the converter
                                // throws, the catch returns Color.Default.
                                var convertedColor = (new ColorTypeConverter()).ConvertFromInvariantString(value.ToString());
                                if (convertedColor != null)
                                {
                                    return convertedColor;
                                }

                                break;
                        }
                    }

                    return Color.Default;
                }

                return Color.Default;
            }
            catch (Exception)
            {
                return Color.Default;   
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
