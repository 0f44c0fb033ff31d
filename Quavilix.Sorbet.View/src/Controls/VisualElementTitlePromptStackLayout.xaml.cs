/*
 * Code-behind for a StackLayout whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementTitlePromptStackLayout : StackLayout
    {
        public VisualElementTitlePromptStackLayout()
        {
            // Loads the paired XAML markup into this instance.
            InitializeComponent();
        }
    }
}
