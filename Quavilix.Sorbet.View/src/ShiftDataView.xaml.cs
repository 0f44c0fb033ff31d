/*
 * Builds a tabbed page that resets the shared toolbar through the view-model locator each time it
 * appears, adds a device-info item on Windows platforms, and then applies an Android toolbar
 * adjustment. Its tab-change and property-change hooks are overridden with empty bodies.
 */
using System;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShiftDataView : TidyTabbedPage
    {
        public ShiftDataView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);

            // This runs on every appearance, not only the first.
            ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();

            // https://github.com/xamarin/Xamarin.Forms/issues/1404#issuecomment-262363088
            switch (Device.OS)
            {
                case TargetPlatform.WinPhone:
                case TargetPlatform.Windows:
                    // Only WinPhone and Windows add the item; other platforms skip it.
                    PopulateToolbar(ViewModelLocator.Current.LogonViewModel);
                    break;
            }

            // Dirty hack because of a Xamarin Forms bug where the ToolbarItems do not appear in the right-hand side on first appearing only.
            this.FixToolBarItemsNotAppearingOnAndroid();
        }

        private void PopulateToolbar(LogonViewModel viewModel)
        {
            // The item is bound to PerformDeviceInfo, chosen by lambda, and placed in the primary
            // toolbar area.
            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDeviceInfo, ToolbarItemOrder.Primary);
        }

        // https://developer.xamarin.com/guides/xamarin-forms/user-interface/tabbed-page/
        protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// None of these empty overrides calls base, so the base class's versions of these hooks do
        /// not run for this page.
        /// </summary>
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
