/*
 * Picks one of two '|'-separated parts of the parameter by the bound bool, so "5|10" gives "5" for
 * true and "10" for false. The chosen part is returned as a string, not parsed. Any other part
 * count, a non-bool value or a null parameter returns the int 1.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToTrueFalseIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = 1;
            try
            {
                var parse = parameter.ToString().Split("|".ToCharArray());
                if (parse.Length == 2)
                {
                    if(bool.TryParse(value.ToString(), out bool result))
                    {
                        return result ? parse[0] : parse[1];
                    }                    
                }
            }
            catch (Exception ex)
            {
                // A null parameter throws on ToString and ends up here, passed to the Tag
                // extension before the method falls back to 1.
                ex.Tag("Convert", null);
            }
            return toReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
