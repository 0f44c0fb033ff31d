/*
 * Code-behind for a StackLayout whose XAML is compiled at build time instead of parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ColorToggleVisualElementEditView : StackLayout
    {
        public ColorToggleVisualElementEditView()
        {
            InitializeComponent();
        }

    }
}
