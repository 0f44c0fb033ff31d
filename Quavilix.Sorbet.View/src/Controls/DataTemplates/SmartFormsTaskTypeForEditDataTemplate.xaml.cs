/*
 * Data template defined in companion XAML, which is compiled at build time instead of parsed at
 * runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmartFormsTaskTypeForEditDataTemplate : DataTemplate
    {
        public SmartFormsTaskTypeForEditDataTemplate()
        {
            // Loads the XAML-defined content; without it the template is empty.
            InitializeComponent();
        }
    }
}
