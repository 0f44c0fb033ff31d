/*
 * Code-behind for a Frame whose content comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListBoxVisualElementWinPhoneStandardView : Frame
    {
        public ListBoxVisualElementWinPhoneStandardView()
        {
            // Builds the children declared in the XAML; without this call the frame stays empty.
            this.InitializeComponent();
        }
    }
}
