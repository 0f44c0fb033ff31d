/*
 * Grid code-behind whose visual content is defined only in its compiled XAML.
 */
using Quavilix.Sorbet.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VisualElementCloneEditGrid : Grid
	{
		public VisualElementCloneEditGrid()
		{
			// Creates the XAML-declared children; omitting it leaves the grid empty.
			this.InitializeComponent();
		}
	}
}
