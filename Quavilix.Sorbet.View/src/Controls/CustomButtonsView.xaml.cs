/*
 * Code-behind for a StackLayout whose content comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomButtonsView : StackLayout
    {
        public CustomButtonsView()
        {
            InitializeComponent();
        }
    }
}
