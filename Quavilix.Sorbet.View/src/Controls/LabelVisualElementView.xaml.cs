/*
 * Code-behind for a Xamarin.Forms Frame whose content comes from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelVisualElementView : Frame
	{
		public LabelVisualElementView ()
		{
			// Applies the XAML-declared content; without this call the frame gets none of it.
			InitializeComponent ();
		}
	}
}
