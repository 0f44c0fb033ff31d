/*
 * Turns a bool into a colour. True gives the platform default from GetDefaultColor, and false
 * gives the Color passed as the converter parameter. The same default is returned when the value
 * is null or does not read as "True"/"False".
 */
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var toReturn = GetDefaultColor();
            try
            {
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    try
                    {
                        // The unboxing needs a boxed Color. A null or string parameter throws
                        // here, and the catch substitutes red for false.
                        var falseColor = (Color)parameter;
                        toReturn = result ? GetDefaultColor() : falseColor;
                    }
                    catch (System.Exception)
                    {
                        toReturn = result ? GetDefaultColor() : Color.Red;
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return toReturn;
        }

        /// <summary>
        /// Only WinPhone and Windows get white. iOS, Android, Other and any unlisted platform fall
        /// to Color.Default.
        /// </summary>
        private static Color GetDefaultColor()
        {
            Color toReturn;
            var os = Device.OS;
            switch (os)
            {
                case TargetPlatform.WinPhone:
                case TargetPlatform.Windows:
                    toReturn = Color.White;
                    break;
                case TargetPlatform.Other:
                case TargetPlatform.iOS:
                case TargetPlatform.Android:
                default:
                    toReturn = Color.Default;
                    break;
            }
            return toReturn;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
