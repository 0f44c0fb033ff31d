/*
 * A StackLayout subclass whose content comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementRemoveStackLayout : StackLayout
    {
        public VisualElementRemoveStackLayout()
        {
            // Applies the XAML-declared children and properties; without this call they never
            // appear.
            InitializeComponent();
        }
    }
}
