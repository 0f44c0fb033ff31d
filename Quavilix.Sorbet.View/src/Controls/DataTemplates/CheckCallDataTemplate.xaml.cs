/*
 * Code-behind for a XAML-defined element whose content all comes from its compiled XAML markup.
 */
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckCallDataTemplate
    {
        public CheckCallDataTemplate()
        {
            InitializeComponent();
        }
    }
}
