/*
 * Code-behind for a StackLayout whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Quavilix.Sorbet.Service;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorToggleVisualElementView : StackLayout
    {

        public ColorToggleVisualElementView()
        {
            // Builds the child elements declared in the XAML; without this call the layout stays
            // empty.
            InitializeComponent();
        }
    }
}
