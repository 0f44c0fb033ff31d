/*
 * Code-behind for a StackLayout defined in XAML; the constructor only builds the children that
 * markup declares.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTimeVisualElementEditView : StackLayout
    {
        public DateTimeVisualElementEditView()
        {
            InitializeComponent();
        }
    }
}
