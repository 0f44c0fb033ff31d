/*
 * Grid control whose contents come from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PushNotificationsGrid : Grid
    {
        public PushNotificationsGrid()
        {
            // Creates the XAML-declared children; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
