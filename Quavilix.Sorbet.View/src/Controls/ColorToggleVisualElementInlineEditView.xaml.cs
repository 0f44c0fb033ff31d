/*
 * Code-behind for a Grid-based view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorToggleVisualElementInlineEditView : Grid
    {
        public ColorToggleVisualElementInlineEditView()
        {
            // Builds the children declared in XAML; without this call the Grid stays empty.
            InitializeComponent();
        }
    }
}
