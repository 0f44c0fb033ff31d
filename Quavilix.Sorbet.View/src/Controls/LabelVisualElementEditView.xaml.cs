/*
 * Code-behind for a XAML-compiled StackLayout whose content comes from its markup, loaded by
 * InitializeComponent in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelVisualElementEditView : StackLayout
    {
        public LabelVisualElementEditView()
        {
            InitializeComponent();
        }
    }
}
