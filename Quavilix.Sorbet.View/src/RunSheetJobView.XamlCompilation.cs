#region Using Directives

using Quavilix.Sorbet.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace Quavilix.Sorbet.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RunSheetJobView : TidyTabbedPage
	{
	}
}
