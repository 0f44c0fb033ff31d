/*
 * Code-behind for a StackLayout defined in XAML. Its constructor only loads the compiled markup
 * through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PassFailCheckBoxVisualElementEditView : StackLayout
    {
        public PassFailCheckBoxVisualElementEditView()
        {
            InitializeComponent();
        }
    }
}
