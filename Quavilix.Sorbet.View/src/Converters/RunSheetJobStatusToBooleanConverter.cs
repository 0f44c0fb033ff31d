/*
 * Tells whether a run sheet job's status equals the status named by the converter parameter, so
 * one converter can drive a separate boolean binding for each status.
 */
using System;
using System.Globalization;
using Quavilix.Sorbet.Model;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class RunSheetJobStatusToBooleanConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            RunSheetJobStatus runSheetJobStatus;
            RunSheetJobStatus parameterRunSheetJobStatus;

            // Both texts are parsed ignoring case, so a value and a parameter that differ only in
            // case compare equal; a null value or parameter throws, and text that fails to parse
            // gives false.
            if (Enum.TryParse(value.ToString(), true, out runSheetJobStatus) && Enum.TryParse(parameter.ToString(), true, out parameterRunSheetJobStatus))
            {
                return (runSheetJobStatus == parameterRunSheetJobStatus);
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
