/*
 * Grid code-behind; its layout comes entirely from XAML compiled at build time.
 */
using Quavilix.Sorbet.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VisualElementCheckBoxEditGrid : Grid
	{
		public VisualElementCheckBoxEditGrid()
		{
			// Builds the children declared in the XAML; without this call the grid has no content.
			this.InitializeComponent();
		}
	}
}
