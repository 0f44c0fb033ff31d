/*
 * Code-behind for a StackLayout control whose children are declared in paired XAML, compiled ahead
 * of time because of the XamlCompilation attribute.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Quavilix.Sorbet.Service;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskTypeTitleDescriptionEditView : StackLayout
	{
        public TaskTypeTitleDescriptionEditView()
        {
            // Builds the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
	}
}
