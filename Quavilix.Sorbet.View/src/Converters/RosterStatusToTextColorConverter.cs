/*
 * Chooses the text colour from a roster status: Completed, parsed case-insensitively from the
 * value's text, gets the AlternateTextColor resource, and every other or unparsable status gets
 * TextColor.
 */
using System;
using System.Globalization;
using Quavilix.Sorbet.MangoModel;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class RosterStatusToTextColorConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            RosterStatus rosterStatus;

            if(Enum.TryParse(value.ToString(), true, out rosterStatus))
            {
                if(rosterStatus == RosterStatus.Completed)
                {
                    // Both resource keys must exist in the application resources, since a missing
                    // key makes the indexer throw.
                    return Application.Current.Resources["AlternateTextColor"];
                }
            }

            return Application.Current.Resources["TextColor"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
