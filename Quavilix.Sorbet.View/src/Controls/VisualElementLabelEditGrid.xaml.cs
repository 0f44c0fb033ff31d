// Quavilix
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;

// Xamarin
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementLabelEditGrid : Grid
    {
        /// <summary>
        /// Builds the grid from its companion XAML markup, which the class attribute compiles at
        /// build time.
        /// </summary>
        public VisualElementLabelEditGrid()
        {
            // Creates the child elements declared in XAML, so named elements are only usable after
            // this call.
            InitializeComponent();
        }
    }
}
