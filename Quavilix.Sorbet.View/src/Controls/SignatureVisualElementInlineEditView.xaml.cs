/*
 * Code-behind for another StackLayout; InitializeComponent creates its compiled XAML content
 * during construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureVisualElementInlineEditView : StackLayout
    {
        public SignatureVisualElementInlineEditView()
        {
            InitializeComponent();
        }
    }
}
