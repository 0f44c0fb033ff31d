/*
 * A StackLayout whose content and settings come from compiled XAML, loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementTypeStackLayout : StackLayout
    {
        public VisualElementTypeStackLayout()
        {
            // Loads the paired XAML markup; without this call nothing declared there is applied.
            InitializeComponent();
        }
    }
}
