/*
 * Code-behind for a Xamarin.Forms Grid whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementBindEditGrid : Grid
    {
        public VisualElementBindEditGrid()
        {
            // Builds the XAML-declared content; without this call the grid would have no children.
            InitializeComponent();
        }
    }
}
