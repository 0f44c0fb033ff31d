/*
 * Code-behind for a data template whose content is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmartFormsTaskTypeDataTemplate : DataTemplate
    {
        public SmartFormsTaskTypeDataTemplate()
        {
            // Loads the XAML markup; without this call the template's content is never set.
            InitializeComponent();
        }
    }
}
