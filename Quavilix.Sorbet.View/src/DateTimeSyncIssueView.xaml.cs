/*
 * Builds a compiled-XAML tabbed page and binds it to the sync-issue view model from the shared
 * locator.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.ViewModel;

namespace Quavilix.Sorbet.View

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTimeSyncIssueView : TabbedPage
    {
        public DateTimeSyncIssueView()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML-created child bindings already exist and
            // inherit this context.
            BindingContext = ViewModelLocator.Current.DateTimeSyncIssueViewModel;
        }
    }
}
