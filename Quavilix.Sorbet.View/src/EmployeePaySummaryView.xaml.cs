/*
 * Tabbed page that clears its toolbar items each time it appears, passing along the current
 * binding context as its pay summary view model.
 */
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeePaySummaryView : TabbedPage
    {
        public EmployeePaySummaryView()
        {
            InitializeComponent();

            Appearing += async (sender, args) =>
            {
                // The `as` cast yields null when the binding context is some other type.
                PopulateToolbar(BindingContext as EmployeePaySummaryViewModel);
            };
        }

        private void PopulateToolbar(EmployeePaySummaryViewModel viewModel)
        {
            // Clearing stops items piling up across repeated appearances.
            ToolbarItems.Clear();
        }
    }
}
