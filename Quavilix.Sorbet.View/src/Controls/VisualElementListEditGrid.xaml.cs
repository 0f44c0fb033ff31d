/*
 * A Grid whose layout and children come from its compiled XAML markup, loaded at construction.
 */
using Quavilix.Sorbet.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VisualElementListEditGrid : Grid
	{
		public VisualElementListEditGrid()
		{
			// Builds the XAML-declared children; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
