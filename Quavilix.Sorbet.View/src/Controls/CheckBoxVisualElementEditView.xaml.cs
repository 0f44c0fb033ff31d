/*
 * Code-behind for a StackLayout whose content is compiled from XAML and built by
 * InitializeComponent.
 */
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxVisualElementEditView : StackLayout
    {
        public CheckBoxVisualElementEditView()
        {
            InitializeComponent();
        }
    }
}
