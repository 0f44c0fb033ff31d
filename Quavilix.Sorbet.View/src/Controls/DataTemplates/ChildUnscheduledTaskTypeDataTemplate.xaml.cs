/*
 * Code-behind for a DataTemplate whose item layout is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChildUnscheduledTaskTypeDataTemplate : DataTemplate
	{
		public ChildUnscheduledTaskTypeDataTemplate()
		{
			// Loads the template content from the XAML.
			InitializeComponent();
		}
	}
}
