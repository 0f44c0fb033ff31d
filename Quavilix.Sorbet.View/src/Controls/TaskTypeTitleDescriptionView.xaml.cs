/*
 * StackLayout code-behind; its content is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TaskTypeTitleDescriptionView : StackLayout
	{
		public TaskTypeTitleDescriptionView()
		{
			// Builds the XAML-declared children; without this call the layout stays empty.
			InitializeComponent();
		}
	}
}
