using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RunSheetView : TabbedPage
	{
	}
}
