/*
 * Code-behind whose constructor builds the view declared in the paired XAML, which is compiled at
 * build time.
 */
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallTimeExpectedTextStackLayout
    {
        public CallTimeExpectedTextStackLayout()
        {
            InitializeComponent();
        }
    }
}
