/*
 * Code-behind for a data template whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParentUnscheduledShiftItemWithNotesDataTemplate : DataTemplate
    {
        public ParentUnscheduledShiftItemWithNotesDataTemplate()
        {
            // Loads the layout defined in XAML into this template.
            InitializeComponent();
        }
    }
}
