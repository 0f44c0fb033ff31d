/*
 * Code-behind for a Xamarin.Forms Grid whose content comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskTypeStepNavigationChoiceEditGrid : Grid
	{
		public TaskTypeStepNavigationChoiceEditGrid ()
		{
			// Builds the XAML-declared child elements; without it the grid stays empty.
			InitializeComponent ();
		}
	}
}
