/*
 * Colours a Telerik list group header by whether its first item, taken as a RunSheetJobViewModel,
 * has ContainsAlarmInstruction set. A set flag gives the Color parameter, or red when the
 * parameter cannot be unboxed as a Color, and a clear flag gives the platform default. That
 * default from GetDefaultColor is also returned for a non-header value, an empty group or a first
 * item of another type.
 */
using Quavilix.Sorbet.ViewModel;
using System;
using System.Globalization;
using System.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class GroupHeaderContextToContainsAlarmInstructionToColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            Color toReturn = GetDefaultColor();
            if(value is GroupHeaderContext)
            {
                var item = value as GroupHeaderContext;
                try
                {
                    // Only the first item decides; later items in the group are never inspected.
                    // First on an empty group throws into the outer catch.
                    if(item.Items.First() is RunSheetJobViewModel firstRunSheetItem)
                    {
                        try
                        {                            
                            // The parameter must be a boxed Color. A null or string parameter
                            // throws, and the catch below falls back to red for flagged groups.
                            var falseColor = (Color)parameter;
                            toReturn = firstRunSheetItem.ContainsAlarmInstruction ? falseColor : GetDefaultColor();
                        }
                        catch (Exception)
                        {
                            toReturn = firstRunSheetItem.ContainsAlarmInstruction ? Color.Red : GetDefaultColor();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Returns white for WinPhone and Windows, and Color.Default for iOS, Android, Other and
        /// any unlisted platform.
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
            throw new NotImplementedException();
        }
    }
}
