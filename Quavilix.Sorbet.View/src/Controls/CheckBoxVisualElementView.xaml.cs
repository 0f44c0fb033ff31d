/*
 * Code-behind for a StackLayout whose children are declared in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckBoxVisualElementView : StackLayout
	{
		public CheckBoxVisualElementView()
		{
			// Builds the XAML-declared children; without this call the layout stays empty.
			InitializeComponent();
		}
	}
}
