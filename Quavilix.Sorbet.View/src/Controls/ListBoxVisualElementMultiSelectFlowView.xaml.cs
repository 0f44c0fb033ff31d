/*
 * A Frame whose content is declared in its companion XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListBoxVisualElementMultiSelectFlowView : Frame
    {
        public ListBoxVisualElementMultiSelectFlowView()
        {
            // Builds the XAML-declared content; without this call the frame stays empty.
            this.InitializeComponent();
        }
    }
}
