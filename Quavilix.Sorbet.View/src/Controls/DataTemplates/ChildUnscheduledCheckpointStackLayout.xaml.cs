/*
 * Code-behind for a StackLayout whose child views are declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChildUnscheduledCheckpointStackLayout : StackLayout
	{
		public ChildUnscheduledCheckpointStackLayout()
		{
			// Builds the XAML-declared children.
			InitializeComponent();
		}
	}
}
