/*
 * Performs a reverse lookup in a static dictionary. The bound value, read as an int, is matched
 * against the dictionary's values, and the key of the match is returned. Because GroupKeyLookup
 * belongs to the type, every instance shares one table with any code that fills or replaces it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class GroupKeyToStringConverter : IValueConverter
    {
        public static Dictionary<string, int> GroupKeyLookup { get; set; } = new Dictionary<string, int>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (int.TryParse(value.ToString(), out int valueAsInt) && GroupKeyLookup.ContainsValue(valueAsInt))
                {
                    // Values need not be unique, so the first matching pair met in enumeration
                    // wins. Non-numeric input, a null value or no match returns null.
                    var resultPair = GroupKeyLookup.FirstOrDefault(x => x.Value == valueAsInt);
                    return resultPair.Key;
                }
            }
            catch (Exception ex)
            {
                ex.Tag("Convert", null);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
