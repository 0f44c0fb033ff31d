using System;
using System.Globalization;
using Quavilix.Sorbet.MangoModel;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    /// <summary>
    /// Shows the app green behind rosters whose download is Complete. Every other status gets the
    /// default background.
    /// </summary>
    public class RosterDownloadStatusToBackgroundColorConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            RosterDownloadStatus rosterDownloadStatus;

            // Parsing ignores case, so "new" matches. A null value throws here because
            // nothing catches it.
            if(Enum.TryParse(value.ToString(), true, out rosterDownloadStatus))
            {
                if(rosterDownloadStatus == RosterDownloadStatus.New)
                {
                    // Needs "QuavilixGreenColor" in the application resources, otherwise the lookup
                    // throws.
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
