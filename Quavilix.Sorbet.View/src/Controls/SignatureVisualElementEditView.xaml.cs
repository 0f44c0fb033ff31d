/*
 * Code-behind for a StackLayout whose children come from compiled XAML, built when the constructor
 * calls InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureVisualElementEditView : StackLayout
    {
        public SignatureVisualElementEditView()
        {
            InitializeComponent();            
        }        
    }
}
