/*
 * Code-behind for a data template whose markup lives in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChildUnscheduledCheckpointDataTemplate : DataTemplate
    {
        public ChildUnscheduledCheckpointDataTemplate()
        {
            // Builds the template from its XAML markup.
            InitializeComponent();
        }
    }
}
