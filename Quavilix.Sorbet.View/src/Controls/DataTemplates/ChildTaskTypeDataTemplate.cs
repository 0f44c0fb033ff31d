/*
 * Code-behind that ties this data template to its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChildTaskTypeDataTemplate : DataTemplate
    {
        public ChildTaskTypeDataTemplate()
        {
            // Loads the template's content from that XAML.
            InitializeComponent();
        }
    }
}
