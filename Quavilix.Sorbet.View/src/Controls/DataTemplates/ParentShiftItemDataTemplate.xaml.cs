/*
 * Code-behind for a Xamarin.Forms data template whose content is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParentShiftItemDataTemplate : DataTemplate
    {
        public ParentShiftItemDataTemplate()
        {
            // Builds the template's content from the paired XAML markup.
            InitializeComponent();
        }
    }
}
