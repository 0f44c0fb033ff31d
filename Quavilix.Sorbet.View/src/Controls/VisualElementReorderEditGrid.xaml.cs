/*
 * Code-behind for a Grid control whose layout is declared in XAML compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VisualElementReorderEditGrid : Grid
	{
		#region Initialize

		public VisualElementReorderEditGrid()
		{
			// Loads the layout declared in the XAML into this grid.
			InitializeComponent();
		}

		#endregion
	}
}
