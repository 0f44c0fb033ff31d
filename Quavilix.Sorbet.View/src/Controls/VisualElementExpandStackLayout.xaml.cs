/*
 * Code-behind for a StackLayout whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementExpandStackLayout : StackLayout
    {
        public VisualElementExpandStackLayout()
        {
            // Loads the XAML-declared elements into this layout.
            InitializeComponent();
        }
    }
}
