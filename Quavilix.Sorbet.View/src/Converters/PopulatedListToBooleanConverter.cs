/*
 * Reports whether the bound value holds at least one item. An ICollection is answered from its
 * Count, and any other IEnumerable is enumerated into a list and counted. A null or non-enumerable
 * value gives false. A string is counted by its characters, so "" gives false and "a" gives true.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class PopulatedListToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Try as ICollection
            var convertCollection = value as ICollection;
            if (convertCollection != null)
            {
                return convertCollection.Count != 0;
            }

            // Try as IEnumerable
            var convertEnum = value as IEnumerable;
            if(convertEnum != null)
            {
                return convertEnum.Cast<object>().ToList().Count != 0;
            }

            // Could Not Convert
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
