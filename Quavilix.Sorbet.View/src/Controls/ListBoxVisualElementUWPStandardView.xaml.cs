/*
 * Code-behind for a Frame whose XAML layout is compiled at build time rather than parsed at
 * runtime.
 */
using Quavilix.Sorbet.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListBoxVisualElementUWPStandardView : Frame
    {
        public ListBoxVisualElementUWPStandardView()
        {
            // Builds the child elements declared in the paired XAML; named elements are null until
            // this runs.
            InitializeComponent();
        }
    }
}
