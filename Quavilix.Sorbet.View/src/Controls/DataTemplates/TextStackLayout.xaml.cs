/*
 * A StackLayout whose content is defined in its compiled XAML counterpart.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextStackLayout : StackLayout
    {
        public TextStackLayout()
        {
            // Loads the paired XAML markup; without it, nothing declared there appears.
            InitializeComponent();
        }
    }
}
