/*
 * Sets up a logon page bound to the locator's secondary logon view model and hides its navigation
 * bar. On Windows and Windows Phone it rebuilds the page's two toolbar items each time the page
 * appears, then notifies ToolbarPopulated subscribers.
 */
using System;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
    public partial class SecondaryLogonView : ContentPage
    {
        public event Action ToolbarPopulated;

        public SecondaryLogonView()
        {
            InitializeComponent();

            this.BindingContext = ViewModel.ViewModelLocator.Current.SecondaryLogonViewModel;

            NavigationPage.SetHasNavigationBar(this, false);

            this.AttachIsPortrait(ViewModel.ViewModelLocator.Current.SecondaryLogonViewModel);

            // Runs on every appearance, so ToolbarItems is emptied before the two toolbar items
            // are added again.
            this.Appearing += (sender, args) =>
            {
                // On other platforms no toolbar items are added here, and ToolbarPopulated is not
                // raised by this handler.
                if (Device.OS == TargetPlatform.WinPhone || Device.OS == TargetPlatform.Windows)
                {
                    this.ToolbarItems.Clear();

                    this.PopulateToolbar(ViewModel.ViewModelLocator.Current.SecondaryLogonViewModel);

                    this.RaiseToolbarPopulated();
                }
            };
        }

        public void RaiseToolbarPopulated()
        {
            // When nothing is subscribed, the null check makes raising the event do nothing.
            if (this.ToolbarPopulated != null)
            {
                this.ToolbarPopulated();
            }
        }

        private void PopulateToolbar(ViewModel.SecondaryLogonViewModel viewModel)
        {
            // Both items use the Primary order and are added in this sequence: clear first, then
            // logon.
            Extensions.CreateToolbarItem(this.ToolbarItems, viewModel, () => viewModel.PerformClear, ToolbarItemOrder.Primary);

            Extensions.CreateToolbarItem(this.ToolbarItems, viewModel, () => viewModel.PerformLogon, ToolbarItemOrder.Primary);
        }

    }
}
