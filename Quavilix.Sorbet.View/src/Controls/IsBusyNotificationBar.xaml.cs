/*
 * Code-behind for a XAML-compiled notification bar; its constructor just loads the markup through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IsBusyNotificationBar: NotificationBar
    {
        public IsBusyNotificationBar()
        {
            InitializeComponent();
        }
    }
}
