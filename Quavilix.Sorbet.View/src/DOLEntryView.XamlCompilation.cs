using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DOLEntryView : TidyTabbedPage {
	}
}
