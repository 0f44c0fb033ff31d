/*
 * Builds a Thickness from the parameter when the bound bool is false, and returns an all-zero
 * Thickness when it is true or the parameter is null. The parameter is split on '|' into one, two
 * or four numbers, each read with the current culture. Any failure is caught and returns the
 * fields set before it, with the rest still zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToInvertedPaddingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = new Thickness();
            try
            {
                // bool.Parse throws on text other than true/false (case-insensitive) and on a null
                // value. The catch then returns zero padding.
                if (!bool.Parse(value.ToString()) && parameter != null)
                {
                    var split = parameter.ToString();
                    var splitParts = split.Split('|');
                    // Four parts go to Left, Top, Right and Bottom in order, so "1|2|3|4" gives 1,
                    // 2, 3, 4.
                    if (splitParts.Length == 4)
                    {
                        toReturn.Left = double.Parse(splitParts[0]);
                        toReturn.Top = double.Parse(splitParts[1]);
                        toReturn.Right = double.Parse(splitParts[2]);
                        toReturn.Bottom = double.Parse(splitParts[3]);
                    }
                    else if (splitParts.Length == 2)
                    {
                        toReturn.Left = double.Parse(splitParts[0]);
                        toReturn.Top = double.Parse(splitParts[1]);
                        toReturn.Right = double.Parse(splitParts[0]);
                        toReturn.Bottom = double.Parse(splitParts[1]);
                    }
                    else
                    {
                        toReturn.Left = double.Parse(split);
                        toReturn.Top = double.Parse(split);
                        toReturn.Right = double.Parse(split);
                        toReturn.Bottom = double.Parse(split);
                    }
                }
            }
            catch (Exception)
            {
            }
            return toReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
