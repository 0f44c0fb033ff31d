using System;
using System.Globalization;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    /// <summary>
    /// A smart document's file type picks its icon: "PDF" (any case) gets the PDF icon, anything
    /// else, null included, the default file icon.
    /// </summary>
    public class FileTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var image = string.Equals(value?.ToString(), "PDF", StringComparison.OrdinalIgnoreCase)
                ? ViewModel.Images.Icon.File.Pdf
                : ViewModel.Images.Icon.File.Default;
            return ImageSource.FromFile(image);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
