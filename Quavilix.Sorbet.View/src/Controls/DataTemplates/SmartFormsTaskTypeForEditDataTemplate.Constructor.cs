/*
 * Creates the data template whose content is defined in its XAML markup, compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmartFormsTaskTypeForEditDataTemplate : Xamarin.Forms.DataTemplate
    {
        public SmartFormsTaskTypeForEditDataTemplate()
        {
            // Builds the template's content from that markup; without this call the template stays
            // empty.
            InitializeComponent();
        }
    }
}
