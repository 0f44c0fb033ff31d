/*
 * Picks a colour for a bound string, and only on the UWP platform: when the text equals one of the
 * two TermValue placeholder texts, or begins with the cloned-from text, it returns the colour
 * given as the converter parameter, or red if there is no parameter. Any other value, any other
 * platform or any thrown exception gives Color.Default. Converting back is not supported.
 */
using System;
using System.Globalization;
using Quavilix.Sorbet.Service;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class PopulatedStringToColorConverter: IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var defaultColor = Color.Default;
            try
            {
                if (Device.RuntimePlatform == "UWP")
                {
                    if (value != null)
                    {
                        if (value.ToString() == TermValue.DefaultSmartFormDesignerText || value.ToString() == TermValue.PendingExportText || value.ToString().StartsWith(TermValue.ClonedFromText))
                        {
                            if (parameter != null)
                            {
                                if (parameter is Color)
                                {
                                    defaultColor = (Color)parameter;
                                    return defaultColor;
                                }
                                else
                                {
                                    // A parameter given as text, such as "Blue" or "#FF0000" from
                                    // XAML, goes through the Forms colour type converter; if that
                                    // throws, the catch below returns Color.Default.
                                    var convertedColor = (new ColorTypeConverter()).ConvertFromInvariantString(parameter.ToString());
                                    if (convertedColor != null)
                                    {
                                        return convertedColor;
                                    }
                                    else
                                    {
                                        return defaultColor;
                                    }
                                }
                            }
                            else
                            {
                                // Without a parameter a matching value is shown in red, so a
                                // binding that supplies no colour still marks the placeholder
                                // text.
                                defaultColor = Color.Red;
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
            }

            // Reached for a non-matching value, a null value, another platform, or after an
            // exception swallowed by the empty catch.
            return defaultColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
