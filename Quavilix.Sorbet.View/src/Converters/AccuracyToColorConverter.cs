/*
 * Maps a numeric accuracy value, read from its string form, onto one of three hex colours by
 * threshold. Color.Default is returned when the text is not a number, or when the value is null
 * and the ToString call throws into the catch. ConvertBack is not supported.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class AccuracyToColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = Color.Default;
            try
            {
                if (double.TryParse(value.ToString(), out double accSize))
                {
                    // The bands are half-open. 9.99 takes the first colour, 10 the second, and 20
                    // or more the third. Negative numbers fall in the first band.
                    if (accSize < 10)
                    {
                        toReturn = Color.FromHex("#00FF00");
                    }
                    else if (accSize < 20)
                    {
                        toReturn = Color.FromHex("#FFA500");
                    }
                    else
                    {
                        toReturn = Color.FromHex("#FF0000");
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
