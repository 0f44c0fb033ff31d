using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// A switch that carries the words for its two states (TextOn, TextOff) for the renderer to show.
    /// </summary>
    public class CustomSwitch : Switch
    {
        public static readonly BindableProperty TextOnProperty =
            BindableProperty.Create(nameof(TextOn), typeof(string), typeof(CustomSwitch), null);

        public static readonly BindableProperty TextOffProperty =
            BindableProperty.Create(nameof(TextOff), typeof(string), typeof(CustomSwitch), null);

        public string TextOn
        {
            get => (string)GetValue(TextOnProperty);
            set => SetValue(TextOnProperty, value);
        }

        public string TextOff
        {
            get => (string)GetValue(TextOffProperty);
            set => SetValue(TextOffProperty, value);
        }
    }
}
