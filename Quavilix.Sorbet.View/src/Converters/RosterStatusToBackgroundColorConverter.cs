/*
 * Gives the application's QuavilixGreenColor resource as the background for a roster whose status
 * text parses, ignoring case, to Completed, and Color.Default for anything else.
 */
using System;
using System.Globalization;
using Quavilix.Sorbet.MangoModel;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class RosterStatusToBackgroundColorConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            RosterStatus rosterStatus;

            // value.ToString() throws on a null value because nothing catches it; text that does
            // not parse falls through to Color.Default.
            if(Enum.TryParse(value.ToString(), true, out rosterStatus))
            {
                if(rosterStatus == RosterStatus.Completed)
                {
                    return Application.Current.Resources["QuavilixGreenColor"];
                }
            }

            return Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
