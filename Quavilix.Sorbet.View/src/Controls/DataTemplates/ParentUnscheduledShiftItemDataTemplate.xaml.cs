/*
 * Xamarin.Forms DataTemplate whose item layout comes from its compiled XAML partial.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.View;

namespace Quavilix.Sorbet.View.Controls.DataTemplates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParentUnscheduledShiftItemDataTemplate : DataTemplate
	{


		public ParentUnscheduledShiftItemDataTemplate()
		{
			// Builds the template from the XAML; skipping this leaves the template with no
			// content.
			InitializeComponent();
		}

      
    }
}
