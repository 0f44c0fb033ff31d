/*
 * Returns true when the bound value names the same ListViewType as the converter parameter, and
 * false for every mismatch or failure.
 */
using Quavilix.Sorbet.ViewModel;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class ListViewTypeToBooleanConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = false;
            try
            {
                // Enum.TryParse accepts a member name or a numeric string. A number such as "7"
                // parses even when no member has that value.
                if (System.Enum.TryParse(value.ToString(), out ListViewType result))
                {
                    try
                    {                        
                        // The parameter must be a boxed ListViewType. A string parameter throws on
                        // this cast, and the result stays false.
                        var convertTo = (ListViewType)parameter;
                        toReturn = result == convertTo;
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
            throw new System.NotImplementedException();
        }
    }
}
