/*
 * A tabbed page shows pending and completed absences for an AbsencesViewModel and keeps its
 * toolbar and selected tab in step with that model. Once the model is the binding context, changes
 * to its pending absences rebuild the toolbar and reselect the tab, and a change to its done
 * action rebuilds the toolbar only. The toolbar is also rebuilt when the page appears and when the
 * tab changes. The tab is chosen from the last push notification type, and it is chosen again on
 * each size change except on Windows Phone.
 */
using System;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalaSoft.MvvmLight;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbsencesView : TabbedPage
    {
        public AbsencesView()
        {
            this.InitializeComponent();

            // On Android, swiping between tabs is turned off, so the tab changes only by tab
            // selection or by setting CurrentPage in code.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetIsSwipePagingEnabled(this, false);

            if (Device.RuntimePlatform == Device.iOS)
            {
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this, true);
            }

            // The view model is followed from when it is set as the binding context, which the
            // navigation does after InitializeComponent.
            this.BindingContextChanged += (s, e) =>
            {
                // Any other binding context adds no handler, so neither the toolbar nor the tab
                // follows it.
                if (BindingContext is AbsencesViewModel viewModel)
                {
                    viewModel.PropertyChanged += (sender, args) =>
                    {
                        if (args.PropertyName == nameof(viewModel.PendingAbsences))
                        {
                            // The toolbar is rebuilt for the tab that is current before the tab is
                            // reselected.
                            this.PopulateToolbar(this.BindingContext as AbsencesViewModel);
                            this.SetCurrentPage();
                        }

                        if (args.PropertyName == nameof(viewModel.PerformDone))
                        {
                            this.PopulateToolbar(this.BindingContext as AbsencesViewModel);
                        }
                    };
                }
            };

            this.Appearing += async (sender, args) =>
            {
                this.PopulateToolbar(this.BindingContext as AbsencesViewModel);
            };

            this.SizeChanged += (sender, args) =>
            {
                // Windows Phone keeps whatever tab is showing when the page is resized.
                if (Device.OS != TargetPlatform.WinPhone)
                {
                    this.SetCurrentPage();
                }
            };

            this.SetRowDefinitions();
        }

        private void SetRowDefinitions()
        {
            // The rows are cleared first, so each grid ends up with exactly two rows.
            this.PendingAbsencesGrid.RowDefinitions.Clear();
            this.PendingAbsencesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // The second row takes the remaining height, except on Windows Phone, where it is
            // sized to its content.
            this.PendingAbsencesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, Device.OS == TargetPlatform.WinPhone ? GridUnitType.Auto : GridUnitType.Star) });

            this.CompletedAbsencesGrid.RowDefinitions.Clear();
            this.CompletedAbsencesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            this.CompletedAbsencesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, Device.OS == TargetPlatform.WinPhone ? GridUnitType.Auto : GridUnitType.Star) });
        }

        /// <summary>
        /// Only an absence approval or rejection notification opens the completed tab; every
        /// other value, including none, opens the pending tab.
        /// </summary>
        private void SetCurrentPage()
        {
            if (this.BindingContext is AbsencesViewModel viewModel)
            {
                if (viewModel.LastPushNotificationType == PushNotificationType.AbsenceApproval
                    || viewModel.LastPushNotificationType == PushNotificationType.AbsenceRejection)
                {
                    this.CurrentPage = this.CompletedAbsencesContentPage;
                }
                else
                {
                    this.CurrentPage = this.PendingAbsencesContentPage;
                }
            }
        }

        private void PopulateToolbar(AbsencesViewModel viewModel)
        {
            // Clearing first stops items from piling up over repeated calls, and a null view model
            // leaves the toolbar empty.
            this.ToolbarItems.Clear();

            if (viewModel != null)
            {
                // Only the pending tab gets the add, balance and done items from the view model.
                if (this.CurrentPage == this.PendingAbsencesContentPage)
                {
                    this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformAdd, ToolbarItemOrder.Primary);
                    this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformBalance, ToolbarItemOrder.Primary);
                    this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDone, ToolbarItemOrder.Primary);
                    this.PlatformToolbarPending.Populate(this.ToolbarItems);
                    return;
                }

                if (this.CurrentPage == this.CompletedAbsencesContentPage)
                {
                    // The completed tab passes the cleared collection on with no view model items
                    // added.
                    this.PlatformToolbarCompleted.Populate(this.ToolbarItems);
                }
            }
        }
        
        /// <summary>
        /// The toolbar is rebuilt here, so it always belongs to the tab now selected.
        /// </summary>
        private void AbsencesView_OnCurrentPageChanged(object sender, EventArgs e)
        {
            this.PopulateToolbar(this.BindingContext as AbsencesViewModel);
            this.SwapSelectedTabIcon();
        }
    }
}
