/*
 * Code-behind for a Frame control whose content is defined in its XAML, compiled at build time.
 */
namespace Quavilix.Sorbet.View.Controls
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListBoxVisualElementMultiSelectInlineEditView : Frame
    {
        public ListBoxVisualElementMultiSelectInlineEditView()
        {
            // Builds the content declared in the XAML; it must run before any named elements are
            // used.
            InitializeComponent();
        }
    }
}
