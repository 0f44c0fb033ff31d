/*
 * A StackLayout control whose children come from its paired XAML, which is compiled at build time.
 */
using Quavilix.Sorbet.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Quavilix.Sorbet.View.Fonts;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PickerVisualElementView : StackLayout
	{
		public PickerVisualElementView()
		{
			// Builds the children declared in the XAML; without this call the layout stays empty.
			InitializeComponent();
		}
	}
}
