/*
 * A Label with two bindable properties, one for tooltip text and one for whether a tooltip is
 * allowed; the label itself never reads either.
 */
namespace Quavilix.Sorbet.View.Controls
{
    public class ToolTipLabel : Xamarin.Forms.Label
    {
        /// <summary>
        /// Defaults to an empty string, not null.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty ToolTipTextProperty = Xamarin.Forms.BindableProperty.Create<ToolTipLabel, string>(p => p.ToolTipText, string.Empty);
        /// <summary>
        /// Defaults to true and binds two-way unless a binding sets another mode.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty AllowToolTipProperty = Xamarin.Forms.BindableProperty.Create("AllowToolTip", typeof(bool), typeof(ToolTipLabel), true, Xamarin.Forms.BindingMode.TwoWay);

        public string ToolTipText
        {
            get => (string)GetValue(ToolTipTextProperty);
            set => SetValue(ToolTipTextProperty, value);
        }

        public bool AllowToolTip
        {
            get => (bool)GetValue(AllowToolTipProperty);
            set => SetValue(AllowToolTipProperty, value);
        }
    }
}
