namespace Quavilix.Sorbet.Service
{
    using Providers;
    using ViewModel;

    /// <summary>
    /// Return the <see cref="ApplicationIdentifier"/> themed color based on the <see cref="ApplicationIdentifier"/>
    /// </summary>
    public class AppThemeColorService
    {
        /// <summary>
        /// Current identifier for the client device
        /// </summary>
        public static ApplicationIdentifier ApplicationIdentifier => (ApplicationIdentifier) ViewModelLocator
                .Current
                .AggregateService
                .ClientDevice
                .ApplicationIdentifier;

        /// <summary>
        /// The correct color based on <see cref="ApplicationIdentifier"/>
        /// </summary>
        public static string Color
        {
            // Reads the edition on every call through the global locator, so it must not be used
            // before ViewModelLocator.Current and its AggregateService exist or it will throw.
            get
            {
                // Sorbet and Cherry share one navy palette. Every other edition, including ones
                // added later, falls through to the single green value.
                switch (ApplicationIdentifier)
                {
                    case ApplicationIdentifier.Sorbet:
                    case ApplicationIdentifier.Cherry:
                        return "#FF020F4D";
                    default:
                        // to match Gallium colors for Peppermint, Lime et al.
                        return "#FF759C3B";
                }
            }
        }

        /// <summary>
        /// The correct alternative color based on <see cref="ApplicationIdentifier"/>
        /// </summary>
        public static string AlternativeColor
        {
            // The alternative colour only differs from the main colour for Sorbet and Cherry. All
            // other editions get the same green for all three colours.
            get
            {
                switch (ApplicationIdentifier)
                {
                    case ApplicationIdentifier.Sorbet:
                    case ApplicationIdentifier.Cherry:
                        return "#FF2F3765";
                    default:
                        // to match Gallium colors for Peppermint, Lime et al.
                        return "#FF759C3B";
                }
            }
        }

        /// <summary>
        /// The correct highlight color based on <see cref="ApplicationIdentifier"/>
        /// </summary>
        public static string HighlightColor
        {
            // Values are ARGB hex strings with a fully opaque alpha byte first. Keep the FF prefix
            // when editing, or the colour becomes translucent.
            get
            {
                switch (ApplicationIdentifier)
                {
                    case ApplicationIdentifier.Sorbet:
                    case ApplicationIdentifier.Cherry:
                        return "#FFC0C3D4";
                    default:
                        // to match Gallium colors for Peppermint, Lime et al.
                        return "#FF759C3B";
                }
            }
        }
    }
}
