using System;
using System.Linq;
using Quavilix.Sorbet.Service.Interfaces;
using Xamarin.Forms;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// A color is any text Xamarin.Forms takes as a Color ("#RGB", "#RRGGBB", "#AARRGGBB", a named
    /// color, ...), since the views bind these strings to Color properties; "Default", and hex
    /// with other characters or lengths, are not colors.
    /// </summary>
    public class AndroidColorService : IColorService
    {
        private const string Black = "#FF000000";
        private const string White = "#FFFFFFFF";

        private static readonly ColorTypeConverter Converter = new ColorTypeConverter();

        public bool IsColor(string colorAsString)
        {
            if (string.IsNullOrWhiteSpace(colorAsString))
            {
                return false;
            }

            var text = colorAsString.Trim();
            if (text.StartsWith("#") && !text.Substring(1).All(Uri.IsHexDigit))
            {
                return false;
            }

            try
            {
                return !((Color)Converter.ConvertFromInvariantString(text)).IsDefault;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Black on light backgrounds and white on dark ones: whichever contrasts more with the
        /// background's relative luminance (WCAG). Throws when the background is not a color.
        /// </summary>
        public string GetTextColor(string backgroundColor)
        {
            var color = (Color)Converter.ConvertFromInvariantString(backgroundColor);
            var luminance = 0.2126 * Linear(color.R) + 0.7152 * Linear(color.G) + 0.0722 * Linear(color.B);
            return luminance > 0.179 ? Black : White;
        }

        private static double Linear(double channel)
        {
            return channel <= 0.03928 ? channel / 12.92 : Math.Pow((channel + 0.055) / 1.055, 2.4);
        }
    }
}
