/*
 * Code-behind for a DataTemplate with compiled XAML; construction loads the XAML-declared
 * template.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls.DataTemplates {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorDataTemplate : DataTemplate {
        public ErrorDataTemplate() {
            InitializeComponent();
        }
    }
}
