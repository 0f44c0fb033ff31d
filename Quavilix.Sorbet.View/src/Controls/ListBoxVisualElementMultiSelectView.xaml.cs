/*
 * Frame-based Xamarin.Forms view whose content is declared in its paired, ahead-of-time compiled
 * XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListBoxVisualElementMultiSelectView : Frame
    {
        public ListBoxVisualElementMultiSelectView()
        {
            // Builds the XAML-declared content; children exist only after this runs.
            InitializeComponent();
        }
    }
}
