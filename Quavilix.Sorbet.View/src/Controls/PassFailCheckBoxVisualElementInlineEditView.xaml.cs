/*
 * Grid control whose whole layout is declared in its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PassFailCheckBoxVisualElementInlineEditView : Grid
	{
		public PassFailCheckBoxVisualElementInlineEditView ()
		{
			// Builds the children declared in XAML.
			InitializeComponent ();
		}
	}
}
