/*
 * A Frame overlay laid out in XAML that shows a caption and a spinner whose state follows this
 * control's own properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingOverlay : Frame
    {
        // Using a BindableProperty as the backing store for Text. This enables animation, styling, binding, etc...
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(LoadingOverlay), null);

        public LoadingOverlay()
        {
            InitializeComponent();

            // Setting BindingContext to this makes the label read Text from the overlay rather
            // than from the page's context.
            LoadingOverlayLabel.BindingContext = this;
            LoadingOverlayLabel.SetBinding(Label.TextProperty, nameof(Text));

            LoadingOverlayActivityIndicator.BindingContext = this;
            // IsRunning tracks the inherited IsVisible, so hiding the overlay also stops the
            // spinner.
            LoadingOverlayActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(IsVisible));
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
