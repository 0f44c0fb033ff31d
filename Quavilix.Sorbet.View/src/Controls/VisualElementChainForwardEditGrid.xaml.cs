/*
 * Code-behind for a Grid whose layout comes from compiled XAML, loaded at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisualElementChainForwardEditGrid : Grid
    {
		#region Constructors

		public VisualElementChainForwardEditGrid()
		{
			// Builds the children declared in the paired XAML; without it the grid stays empty.
			this.InitializeComponent();
		}

		#endregion
	}
}
