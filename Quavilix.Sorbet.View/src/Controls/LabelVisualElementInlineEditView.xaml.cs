/*
 * Code-behind for a Frame whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelVisualElementInlineEditView : Frame
	{
		public LabelVisualElementInlineEditView()
		{
			// Builds the XAML-declared children; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
