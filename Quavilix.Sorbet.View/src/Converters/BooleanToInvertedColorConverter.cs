/*
 * Works like the plain boolean colour converter with the branches swapped. True gives the Color
 * parameter, or red when the parameter cannot be unboxed as a Color, and false gives the platform
 * default. That default, white on WinPhone and Windows and Color.Default elsewhere, is also the
 * result for a null value or one that is not a bool.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class BooleanToInvertedColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            Color toReturn = GetDefaultColor();
            try
            {
                if (bool.TryParse(value.ToString(), out bool result))
                {
                    try
                    {
                        var falseColor = (Color)parameter;
                        toReturn = result ? falseColor : GetDefaultColor();
                    }
                    catch (System.Exception)
                    {
                        // This branch is reached when the parameter is null or not a boxed Color.
                        // True still gets a visible highlight colour instead of the default.
                        toReturn = result ? Color.Red : GetDefaultColor();
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return toReturn;
        }

        /// <summary>
        /// The iOS, Android and Other cases share the default branch. Any platform other than the
        /// two Windows ones therefore gets Color.Default.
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
