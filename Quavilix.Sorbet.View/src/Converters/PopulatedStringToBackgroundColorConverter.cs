/*
 * Highlights an empty string on UWP only. When the value is non-null but its text is empty, the
 * parameter colour is returned, or red without a parameter. Every other case returns
 * Color.Default, including all non-UWP platforms, a null value and any non-empty text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class PopulatedStringToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if(Device.RuntimePlatform == Device.UWP && value != null)
                {
                    object formsColorResource = null;
                    if(parameter != null)
                    {
                        // A Color parameter is used as the highlight colour once the string is checked.
                        if(parameter is Color)
                        {
                            // This Likely Was a static Resource - Use it as is
                            formsColorResource = parameter;
                        }
                        else
                        {
                            // A non-Color parameter, such as a colour name or hex string, is
                            // converted through ColorTypeConverter. If that conversion throws, the
                            // catch returns Color.Default.
                            formsColorResource = (new ColorTypeConverter().ConvertFromInvariantString(parameter.ToString()));
                        }                        
                    }

                    var convertedStringValue = value.ToString();
                    if (string.IsNullOrEmpty(convertedStringValue))
                    {
                        return formsColorResource != null ? (Color)formsColorResource : Color.Red;
                    }
                }
            }
            catch (Exception) 
            {
            }
            return Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
