/*
 * Code-behind for a StackLayout whose content comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerVisualElementEditView : StackLayout
    {
        public PickerVisualElementEditView()
        {
            // Builds the children declared in the XAML; the constructor does nothing else.
            InitializeComponent();
        }
    }
}
