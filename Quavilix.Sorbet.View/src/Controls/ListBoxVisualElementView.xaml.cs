/*
 * Code-behind for a Frame-based view whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListBoxVisualElementView : Frame
    {
        public ListBoxVisualElementView()
        {
            // Builds the elements declared in the XAML; without this call they are not created.
            InitializeComponent();
        }
    }
}
