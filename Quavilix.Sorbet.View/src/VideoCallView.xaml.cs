/*
 * Code-behind for a tabbed page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoCallView : TabbedPage
    {
        public VideoCallView()
        {
            // Builds the XAML-declared tabs; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
