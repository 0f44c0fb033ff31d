/*
 * Code-behind for a two-tab page of scheduled and confirmed rosters, driven by the shared
 * RostersViewModel from ViewModelLocator. The constructor binds that view model, copies its tab
 * titles and subscribes to its PropertyChanged so that titles, the selected tab and the toolbar
 * follow the model. When the page appears, and when ScheduledRosters changes, SetCurrentPage picks
 * a tab and PopulateToolbar then rebuilds the toolbar for it. That order matters because
 * PopulateToolbar decides which items to add by reading CurrentPage. A manual tab switch also
 * rebuilds the toolbar and copies the tab's Mode onto the view model.
 */
using System;
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RostersView : TabbedPage
    {
        public RostersView()
        {
            // InitializeComponent must run first, because it creates the named pages and grids
            // that the following lines use.
            InitializeComponent();

            BindingContext = ViewModelLocator.Current.RostersViewModel;
            // Titles are copied once here and then kept in step by the PropertyChanged handler
            // below.
            ConfirmedRostersContentPage.Title = ViewModelLocator.Current.RostersViewModel.ConfirmedRostersTitle;
            ScheduledRostersContentPage.Title = ViewModelLocator.Current.RostersViewModel.ScheduledRostersTitle;

            ViewModelLocator.Current.RostersViewModel.PropertyChanged += (sender, args) =>
            {
                // A change to ScheduledRosters can change which tab should be shown, so the tab is
                // reselected before the toolbar is rebuilt for it.
                if (args.PropertyName == nameof(ViewModelLocator.Current.RostersViewModel.ScheduledRosters))
                {
                    SetCurrentPage();
                    PopulateToolbar(ViewModelLocator.Current.RostersViewModel);
                }
                else if (args.PropertyName == nameof(ViewModelLocator.Current.RostersViewModel.ConfirmedRostersTitle))
                {
                    ConfirmedRostersContentPage.Title = ViewModelLocator.Current.RostersViewModel.ConfirmedRostersTitle;
                }
                else if (args.PropertyName == nameof(ViewModelLocator.Current.RostersViewModel.ScheduledRostersTitle))
                {
                    ScheduledRostersContentPage.Title = ViewModelLocator.Current.RostersViewModel.ScheduledRostersTitle;
                }
                else if (args.PropertyName == nameof(ViewModelLocator.Current.RostersViewModel.PerformDone))
                {
                    // A change to PerformDone rebuilds the whole toolbar rather than a single
                    // item.
                    PopulateToolbar(ViewModelLocator.Current.RostersViewModel);
                }
            };

            Appearing += async (sender, args) =>
            {
                // The shared toolbar service is set before this page picks its tab and adds its
                // own items.
                ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();
                SetCurrentPage();
                PopulateToolbar(ViewModelLocator.Current.RostersViewModel);

                this.FixToolBarItemsNotAppearingOnAndroid();
            };

            // Runs after InitializeComponent and replaces any rows the grids already had.
            SetRowDefinitions();
        }

        /// <summary>
        /// Each grid gets two rows: the first sized to its content, and the second taking the
        /// remaining height on most platforms but sized to its content on Windows Phone.
        /// </summary>
        private void SetRowDefinitions()
        {
            ScheduledRostersGrid.RowDefinitions.Clear();
            ScheduledRostersGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});
            ScheduledRostersGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, Device.OS == TargetPlatform.WinPhone ? GridUnitType.Auto : GridUnitType.Star)
            });

            ConfirmedRostersGrid.RowDefinitions.Clear();
            ConfirmedRostersGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)});
            ConfirmedRostersGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, Device.OS == TargetPlatform.WinPhone ? GridUnitType.Auto : GridUnitType.Star)
            });
        }

        /// <summary>
        /// Sets the current page to the Scheduled rosters page if we are not able to accept / reject the confirmed rosters (cannot be in state other than scheduled)
        /// and we have scheduled rosters to display, otherwise set it to confirmed rosters page.
        /// </summary>
        private void SetCurrentPage()
        {
            if (ViewModelLocator.Current.RostersViewModel.AllowRosterStateChangePostConfirmation)
            {
                CurrentPage = ConfirmedRostersContentPage;
            }
            else
            {
                // If both lists are empty, neither branch runs and the tab already selected is
                // kept.
                if (ViewModelLocator.Current.RostersViewModel.ScheduledRosters.Count > 0)
                {
                    CurrentPage = ScheduledRostersContentPage;
                }
                else if (ViewModelLocator.Current.RostersViewModel.ConfirmedRosters.Count > 0)
                {
                    CurrentPage = ConfirmedRostersContentPage;
                }
            }
        }

        private void PopulateToolbar(RostersViewModel viewModel)
        {
            // Clearing first keeps repeated calls on appearing, on property changes and on tab
            // switches from stacking duplicate items; if CurrentPage is neither tab, the toolbar
            // stays empty.
            ToolbarItems.Clear();

            if (CurrentPage == ScheduledRostersContentPage)
            {
                PopulateToolbarForScheduledRosters(viewModel);
            }
            else if (CurrentPage == ConfirmedRostersContentPage)
            {
                PopulateToolbarForConfirmedRosters(viewModel);
            }
        }

        private void PopulateToolbarForConfirmedRosters(RostersViewModel viewModel)
        {
            // The Start item is added only on iOS and only when the NFC provider reports NFC.
            if (Device.OS == TargetPlatform.iOS && viewModel.NfcProvider.HasNfc)
            {
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformStart, ToolbarItemOrder.Primary);
            }

            if (viewModel.AllowRosterStateChangePostConfirmation)
            {
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDone, ToolbarItemOrder.Primary);
            }
            
            // The call order fixes the order in which items are added: Start, Done, Scan, the site
            // number prompt, then Refresh, before the platform toolbar receives the filled
            // collection.
            this.CreateScanToolbarItem(viewModel);
            this.CreateDisplaySiteIdentificationNumberPromptToolbarItem(viewModel);
            this.CreatePullToRefreshToolbarItem(viewModel);

            PlatformToolbarConfirmed.Populate(ToolbarItems);
        }

        private void PopulateToolbarForScheduledRosters(RostersViewModel viewModel)
        {
            // Done is offered only when at least one scheduled roster exists; for example, with
            // zero scheduled rosters this tab shows only the optional Scan, prompt and Refresh
            // items.
            if (viewModel.ScheduledRosters.Count > 0)
            {
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDone, ToolbarItemOrder.Primary);
            }
            
            this.CreateScanToolbarItem(viewModel);
            this.CreateDisplaySiteIdentificationNumberPromptToolbarItem(viewModel);
            this.CreatePullToRefreshToolbarItem(viewModel);

            PlatformToolbarScheduled.Populate(ToolbarItems);
        }

        private void CreatePullToRefreshToolbarItem(RostersViewModel viewModel)
        {
            // Added only when the runtime platform is UWP.
            if (Device.RuntimePlatform == Device.UWP)
            {
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformPullToRefresh,
                    ToolbarItemOrder.Primary);
            }
        }

        private void CreateDisplaySiteIdentificationNumberPromptToolbarItem(RostersViewModel viewModel)
        {
            if (viewModel.CanExecuteDisplaySiteIdentificationNumberPrompt)
            {
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDisplaySiteIdentificationNumberPrompt,
                    ToolbarItemOrder.Primary);
            }
        }

        private void CreateScanToolbarItem(RostersViewModel viewModel)
        {
            if (viewModel.CanExecuteScan)
            {
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformScan, ToolbarItemOrder.Primary);
            }
        }

        /// <summary>
        /// Handles the tab page's page-changed event: the toolbar is rebuilt for the newly shown
        /// tab, and Mode is copied only when that tab is a RostersViewContentPage, so any other
        /// page leaves the view model's Mode unchanged.
        /// </summary>
        private void RostersView_OnCurrentPageChanged(object sender, EventArgs e)
        {
            PopulateToolbar(ViewModelLocator.Current.RostersViewModel);

            if ((sender as TabbedPage)?.CurrentPage is RostersViewContentPage rostersViewContentPage)
            {
                ViewModelLocator.Current.RostersViewModel.Mode = rostersViewContentPage.Mode;
            }
        }
    }
}
