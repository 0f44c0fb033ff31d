/*
 * Code-behind for a Frame whose content comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListBoxVisualElementUWPStandardInlineEditView : Frame
    {
        public ListBoxVisualElementUWPStandardInlineEditView()
        {
            // Loads the XAML-declared content; without this call the Frame stays empty.
            InitializeComponent();
        }
    }
}
