/*
 * Code-behind for a Grid control whose layout comes from compiled XAML.
 */
using Quavilix.Sorbet.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WorkloadOptionsGrid : Grid
	{
		public WorkloadOptionsGrid()
		{
			// Creates the children declared in XAML; they don't exist before this call.
			InitializeComponent();
		}
	}
}
