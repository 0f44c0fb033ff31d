/*
 * Code-behind for a StackLayout whose content is declared in XAML compiled at build time.
 */
using Quavilix.Sorbet.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationBars : StackLayout
    {
        public NotificationBars()
        {
            // Builds the XAML-declared children and properties; without this call the layout stays
            // empty.
            InitializeComponent();
        }
    }
}
