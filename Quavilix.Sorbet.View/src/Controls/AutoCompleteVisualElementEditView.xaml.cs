/*
 * Code-behind for a StackLayout whose contents come from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AutoCompleteVisualElementEditView : StackLayout
    {
        public AutoCompleteVisualElementEditView ()
        {
            // Builds the XAML-declared children, so named elements stay null until this runs.
            InitializeComponent ();
        }
    }
}
