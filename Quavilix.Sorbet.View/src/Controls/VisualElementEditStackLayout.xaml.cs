/*
 * Code-behind for a StackLayout whose child elements are declared in its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementEditStackLayout : StackLayout
    {
        public VisualElementEditStackLayout()
        {
            // Generated call that builds the children declared in the XAML.
            InitializeComponent();
        }
    }
}
