/*
 * A Xamarin.Forms Grid whose contents are declared in its own compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VisualElementEditGrid : Grid
	{
		public VisualElementEditGrid()
		{
			// Loads the XAML-declared content; without this call none of it appears.
			InitializeComponent();
		}
	}
}
