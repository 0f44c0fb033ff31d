/*
 * Code-behind for a Grid whose children and layout are defined in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Model;
using Acr.UserDialogs;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementValuePairsEditGrid : Grid
    {
        public VisualElementValuePairsEditGrid()
        {
            // Builds the children declared in the XAML, so they can only be used after this call.
            InitializeComponent();
        }
    }

}
