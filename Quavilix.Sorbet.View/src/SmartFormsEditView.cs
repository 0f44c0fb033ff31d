/*
 * Tabbed page that builds its toolbar from the smart forms edit view model: a log-off item always,
 * plus an add item when the configuration's SmartFormDesigner flag is set. Each time the page
 * appears it resets the shared toolbar and rebuilds these items. While attached, it gives the
 * smart forms view model a RefreshToolbar callback that rebuilds the toolbar from the page's
 * BindingContext.
 */
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SmartFormsEditView : TidyTabbedPage
    {
        public SmartFormsEditView()
        {
            InitializeComponent();
        }

        private void PopulateToolbar(SmartFormsEditViewModel viewModel)
        {
            // Clearing first keeps repeated rebuilds from stacking duplicate items.
            ToolbarItems.Clear();
            Extensions.CreateToolbarItem(ToolbarItems, viewModel, () => viewModel.PerformLogOff, ToolbarItemOrder.Primary);
            if (viewModel.ConfigurationService.SmartFormDesigner)
            {
                Extensions.CreateToolbarItem(ToolbarItems, viewModel, () => viewModel.PerformAdd, ToolbarItemOrder.Primary);
            }
        }

        protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs)
        {
        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
        }

        protected override void AttachPropertyChanged()
        {
            // A plain assignment, so it replaces any callback set before; only one view is
            // refreshed at a time.
            ViewModelLocator.Current.SmartFormsViewModel.RefreshToolbar = SmartFormsViewModelOnRefreshToolbar;
        }

        protected override void DetachPropertyChanged()
        {
            ViewModelLocator.Current.SmartFormsViewModel.RefreshToolbar = null;
        }

        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);
            ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();
            PopulateToolbar(ViewModelLocator.Current.SmartFormsEditViewModel);
            // On iOS, a task type still selected when this page reappears gets its HandleBack run.
            if (Device.OS == TargetPlatform.iOS && ViewModelLocator.Current.SmartFormsViewModel.SelectedTaskTypeViewModel != null)
            {
                ViewModelLocator.Current.SmartFormsViewModel.SelectedTaskTypeViewModel.HandleBack();
            }
            Extensions.FixToolBarItemsNotAppearingOnAndroid(this);
        }

        private void SmartFormsViewModelOnRefreshToolbar()
        {
            // Queues the rebuild on the main thread so the toolbar items are changed there.
            Device.BeginInvokeOnMainThread(() =>
            {
                PopulateToolbar(BindingContext as SmartFormsEditViewModel);
            });
        }
    }
}
