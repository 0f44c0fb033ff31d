/*
 * Chooses the on-screen keyboard for a text field from its TextRestriction: the numeric
 * restrictions get the numeric keyboard and any other parsed restriction gets the text keyboard.
 */
using System;
using System.Globalization;
using Mango.Domain.Xml;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class TextRestrictionToKeyboardConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Keyboard.Default stays when the text does not parse case-insensitively as a
            // TextRestriction, or when a null value throws inside the try, so unknown input still
            // yields a usable keyboard.
            var result = Keyboard.Default;

            try
            {
                TextRestriction textRestriction;

                if(Enum.TryParse(value.ToString(), true, out textRestriction))
                {
                    // Integer and Decimal both map to the numeric keyboard. A new numeric
                    // restriction must be added here as well.
                    if( textRestriction == TextRestriction.Integer ||
                        textRestriction == TextRestriction.Decimal)
                    {
                        result = Keyboard.Numeric;
                    }
                    else
                    {
                        result = Keyboard.Text;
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
