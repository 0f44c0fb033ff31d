/*
 * Builds a page bound to the list view model from the locator. Each time the page appears, it
 * rebuilds the toolbar with add and delete items, passing that view model and a selector for each
 * command. The page-change and property-change overrides are left empty, so this page adds no
 * reaction to those events.
 */
using System;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DOLEntryListView
    {

        public DOLEntryListView()
        {
            InitializeComponent();

            BindingContext = ViewModelLocator.Current.DOLEntryListViewModel;
        }

        private void PopulateToolbar(DOLEntryListViewModel viewModel)
        {
            // Clearing first keeps repeated appearances from piling up duplicate add and delete
            // items.
            ToolbarItems.Clear();

            ToolbarItems.CreateToolbarItem(
                viewModel,
                () => viewModel.PerformAddEntry,
                ToolbarItemOrder.Primary);

            ToolbarItems.CreateToolbarItem(
                viewModel,
                () => viewModel.PerformDelete,
                ToolbarItemOrder.Primary);
        }
        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            // The view model is read again from the locator here, not taken from BindingContext.
            PopulateToolbar(ViewModelLocator.Current.DOLEntryListViewModel);

        }


        protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs)
        {
            
        }
        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            
        }
        protected override void AttachPropertyChanged()
        {
            
        }
        protected override void DetachPropertyChanged()
        {
            
        }
    }
}
