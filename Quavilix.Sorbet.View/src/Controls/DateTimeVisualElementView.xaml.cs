/*
 * Code-behind for a StackLayout whose child elements are declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DateTimeVisualElementView : StackLayout
	{
		public DateTimeVisualElementView()
		{
			// Creates the children declared in the XAML markup.
			InitializeComponent();
		}
	}
}
