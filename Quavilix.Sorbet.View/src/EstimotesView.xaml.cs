/*
 * Builds the XAML page, binds it to the locator's estimotes view model, then rebuilds its toolbar
 * through CreateToolbarItem with that model's PerformClear member as a primary item.
 */
using Quavilix.Sorbet.ViewModel;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstimotesView : ContentPage
    {
        public EstimotesView()
        {
            InitializeComponent();

            this.BindingContext = ViewModelLocator.Current.EstimotesViewModel;

            // Clearing after InitializeComponent drops any toolbar items the XAML declared before
            // CreateToolbarItem works on the list.
            this.ToolbarItems.Clear();

            ToolbarItems.CreateToolbarItem(ViewModelLocator.Current.EstimotesViewModel, () => ViewModelLocator.Current.EstimotesViewModel.PerformClear, ToolbarItemOrder.Primary);

        }
    }
}
