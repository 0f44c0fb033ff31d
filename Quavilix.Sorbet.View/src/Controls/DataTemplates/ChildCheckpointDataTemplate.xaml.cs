/*
 * A data template whose content is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChildCheckpointDataTemplate : DataTemplate
    {
        public ChildCheckpointDataTemplate()
        {
            // Loads the XAML-defined template content into this instance.
            InitializeComponent();
        }
    }
}
