/*
 * Code-behind for a StackLayout whose child elements come from its compiled XAML markup.
 */
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementCloneStackLayout : StackLayout
    {
        public VisualElementCloneStackLayout()
        {
            // Builds the elements declared in the XAML; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
