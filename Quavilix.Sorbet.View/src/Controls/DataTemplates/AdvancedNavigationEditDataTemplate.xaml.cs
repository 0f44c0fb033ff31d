/*
 * Code-behind for a data template whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedNavigationEditDataTemplate
    {
        public AdvancedNavigationEditDataTemplate()
        {
            // Builds the template's content from its compiled XAML, so it must run in the
            // constructor.
            InitializeComponent();
        }
    }
}
