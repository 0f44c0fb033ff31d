/*
 * Shows a tabbed Xamarin.Forms page built from compiled XAML, and uses the view model taken from
 * the locator's Current instance as its binding context.
 */
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MockGeoLocationProviderIssueView : TabbedPage
	{
		public MockGeoLocationProviderIssueView ()
		{
			this.InitializeComponent ();
            this.BindingContext = ViewModelLocator.Current.MockGeoLocationProviderIssueViewModel;
		}
	}
}
