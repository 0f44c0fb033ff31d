/*
 * Code-behind for a second StackLayout that is also built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerVisualElementInlineEditView : StackLayout
    {
        public PickerVisualElementInlineEditView()
        {
            // Builds the child views declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
