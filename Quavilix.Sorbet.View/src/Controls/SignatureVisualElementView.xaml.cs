/*
 * A StackLayout control whose children are declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureVisualElementView : StackLayout
    {
        public SignatureVisualElementView()
        {
            // Builds the XAML-declared children, which exist only after this call.
            InitializeComponent();
        }
    }
}
