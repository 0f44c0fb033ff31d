/*
 * Code-behind for a Xamarin.Forms data template whose layout comes from its XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParentShiftItemWithNotesDataTemplate : DataTemplate
    {
        public ParentShiftItemWithNotesDataTemplate()
        {
            // Loads the XAML-defined template content; without this call the template would be
            // empty.
            InitializeComponent();
        }
    }
}
