/*
 * A Xamarin.Forms Grid whose contents are declared in its compiled XAML markup.
 */
using Quavilix.Sorbet.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VisualElementSwitchEditGrid : Grid
	{
		public VisualElementSwitchEditGrid()
		{
			// Skipping this leaves the grid without its XAML-declared children.
			InitializeComponent();
		}
	}
}
