/*
 * Turns a bound roster type, read from its text, into a boolean for the view; converting back is
 * not supported.
 */
using System;
using System.Globalization;
using Quavilix.Sorbet.MangoModel;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    /// <summary>
    /// True only for IVR rosters.
    /// </summary>
    public class RosterTypeToBooleanConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the other converters this parse is case-sensitive and has no fallback: null,
            // unknown or differently cased text throws rather than giving false.
            return (RosterType)Enum.Parse(typeof(RosterType), value.ToString()) == RosterType.IVR;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
