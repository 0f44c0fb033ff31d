/*
 * Code-behind for a Grid control defined in XAML, which only loads that compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementMapEditGrid : Grid
    {
        public VisualElementMapEditGrid()
        {
            InitializeComponent();
        }
    }
}
