/*
 * Code-behind for a Grid whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementDateTimeEditGrid : Grid
    {
        public VisualElementDateTimeEditGrid()
        {
            // Loads that markup into this Grid when it is constructed.
            InitializeComponent();
        }
    }
}
