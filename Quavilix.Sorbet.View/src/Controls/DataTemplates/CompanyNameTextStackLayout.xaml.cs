/*
 * Code-behind for a StackLayout with compiled XAML; the constructor builds its XAML-declared
 * content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanyNameTextStackLayout : StackLayout {
        public CompanyNameTextStackLayout() {
            InitializeComponent();
        }
    }
}
