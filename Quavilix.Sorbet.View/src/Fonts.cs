/*
 * Supplies shared font choices for Xamarin.Forms views, varying them by the platform the app runs
 * on. The four Font properties switch on Device.RuntimePlatform: Android gets the named system
 * sizes, iOS gets fixed point sizes, and "WinPhone" or any other platform gets larger fixed sizes.
 * The four double properties instead ask Xamarin.Forms for each named size as a Label would use
 * it. Nothing is cached or shared, so every read is computed afresh and the getters can be read in
 * any order.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
    /// <summary>
    /// Only static getters and no fields, so each value reflects the platform at the moment it is
    /// read.
    /// </summary>
    public class Fonts
    {
        /// <summary>
        /// The micro font.
        /// </summary>
        /// <value>The micro font.</value>
        public static Font MicroFont
        {
            get
            {
                // Example: on iOS this yields a 10-point font, on "WinPhone" or an unmatched
                // platform 12 points, and on Android the platform's own Micro size.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return Font.SystemFontOfSize(NamedSize.Micro);
                    case Device.iOS:
                        return Font.SystemFontOfSize(10);
                    case "WinPhone":
                        return Font.SystemFontOfSize(12);
                    default:
                        return Font.SystemFontOfSize(12);
                }
            }
        }


        /// <summary>
        /// The small font.
        /// </summary>
        /// <value>The small font.</value>
        public static Font SmallFont
        {
            get
            {
                // One step above MicroFont: iOS gets 14 points, "WinPhone" and unmatched platforms
                // get 16.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return Font.SystemFontOfSize(NamedSize.Small);
                    case Device.iOS:
                        return Font.SystemFontOfSize(14);
                    case "WinPhone":
                        return Font.SystemFontOfSize(16);
                    default:
                        return Font.SystemFontOfSize(16);
                }
            }
        }

        /// <summary>
        /// The medium font.
        /// </summary>
        /// <value>The medium font.</value>
        public static Font MediumFont
        {
            get
            {
                // iOS gets 16 points, the same as SmallFont on other non-Android platforms, while
                // "WinPhone" and unmatched platforms get 20.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return Font.SystemFontOfSize(NamedSize.Medium);
                    case Device.iOS:
                        return Font.SystemFontOfSize(16);
                    case "WinPhone":
                        return Font.SystemFontOfSize(20);
                    default:
                        return Font.SystemFontOfSize(20);
                }
            }
        }

        /// <summary>
        /// The large font.
        /// </summary>
        /// <value>The large font.</value>
        public static Font LargeFont
        {
            get
            {
                // iOS gets 20 points, and "WinPhone" and unmatched platforms get 24.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return Font.SystemFontOfSize(NamedSize.Large);
                    case Device.iOS:
                        return Font.SystemFontOfSize(20);
                    case "WinPhone":
                        return Font.SystemFontOfSize(24);
                    default:
                        return Font.SystemFontOfSize(24);
                }
            }
        }

        /// <summary>
        /// These sizes come from the platform's named sizes on every platform, not only Android, so
        /// they can differ from the fixed iOS and other sizes above.
        /// </summary>
        public static double MicroFontSize
        {
            get
            {
                // Measured for Label, so on iOS this need not equal the 10 points MicroFont
                // returns.
                return Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            }
        }

        public static double SmallFontSize
        {
            get
            {
                return Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
        }

        public static double MediumFontSize
        {
            get
            {
                return Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }

        public static double LargeFontSize
        {
            get
            {
                return Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }


    }
}
