/*
 * Builds the toolbar for a tabbed documents page from the commands of a SmartDocsViewModel. On iOS
 * the toolbar is filled once in the constructor from the locator's view model. On each appearance
 * the shared toolbar service is reset, the toolbar is rebuilt from the BindingContext, and then
 * ToolbarPopulated is raised. The page-change and property-change overrides are empty, so the base
 * class versions of these four methods do not run.
 */
using System;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.View.Interfaces;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmartDocsView : TidyTabbedPage, IToolbarPopulator
    {
        public SmartDocsView()
        {
            InitializeComponent();

            if (Device.OS == TargetPlatform.iOS)
            {
                PopulateToolbar(ViewModelLocator.Current.SmartDocsViewModel);
            }
        }

        private void PopulateToolbar(SmartDocsViewModel viewModel)
        {
            // Clearing first makes each call replace the items, so filling in the constructor and
            // again in OnAppearing does not duplicate them.
            ToolbarItems.Clear();

            // A BindingContext that is not a SmartDocsViewModel gives null here, which leaves the
            // toolbar empty and skips PlatformToolbar.Populate.
            if (viewModel != null)
            {
                if (Device.OS == TargetPlatform.Windows)
                {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformPullToRefresh, ToolbarItemOrder.Primary);
                }

                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDone, ToolbarItemOrder.Primary);

                // When the documents are pushed over another page (Post) only refresh and done are
                // added; home and log-off are left out.
                if (viewModel.EventMode != EventMode.Post)
                {
                    if (viewModel.CanExecuteHome)
                    {
                        ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformHome,
                            Device.RuntimePlatform.ToToolbarItemOrder());
                    }

                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformLogOff,
                        Device.RuntimePlatform.ToToolbarItemOrder());
                }

                PlatformToolbar.Populate(ToolbarItems);
            }
        }

        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);

            // The toolbar service is reset before the items are rebuilt, and the event is raised
            // only after the rebuild, so subscribers see the finished list.
            ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();
            PopulateToolbar(BindingContext as SmartDocsViewModel);
            RaiseToolbarPopulated();
            this.FixToolBarItemsNotAppearingOnAndroid();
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

        public event Action ToolbarPopulated;

        public void RaiseToolbarPopulated()
        {
            // With no subscribers the null-conditional call does nothing.
            ToolbarPopulated?.Invoke();
        }
    }
}
