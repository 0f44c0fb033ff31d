/*
 * StackLayout code-behind whose child views come from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextBoxVisualElementEditView : StackLayout
	{
		public TextBoxVisualElementEditView()
		{
			// Creates the markup's children and named fields, so it must run first.
			InitializeComponent();
		}
	}
}
