/*
 * Code-behind for a StackLayout whose child views come from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    public partial class ClientDeviceInfo : StackLayout
    {
        public ClientDeviceInfo()
        {
            InitializeComponent();
        }
    }
}
