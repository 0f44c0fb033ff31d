/*
 * Keeps this tabbed absence page's toolbar in step with its AbsenceViewModel. The toolbar is
 * rebuilt when PerformDone changes, when the page appears and when the tab changes. Outside
 * WinPhone, a size change reselects the content tab.
 */
using Quavilix.Sorbet.ViewModel;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AbsenceView : TabbedPage
	{
		public AbsenceView()
		{
			// The XAML sets no BindingContext, so the handler below follows whichever context is
			// current, moving from the old view model to the new one whenever it is assigned.
			InitializeComponent();
			AbsenceViewModel subscribedViewModel = null;
			PropertyChangedEventHandler onViewModelChanged = (sender, args) =>
			{
				if (args.PropertyName == nameof(AbsenceViewModel.PerformDone))
				{
					PopulateToolbar(this.BindingContext as AbsenceViewModel);
				}
			};
			EventHandler attachViewModel = (sender, args) =>
			{
				if (subscribedViewModel != null)
				{
					// Unsubscribing the old view model stops a replaced context from still
					// rebuilding this page's toolbar.
					subscribedViewModel.PropertyChanged -= onViewModelChanged;
				}
				subscribedViewModel = BindingContext as AbsenceViewModel;
				if (subscribedViewModel != null)
				{
					subscribedViewModel.PropertyChanged += onViewModelChanged;
				}
			};
			BindingContextChanged += attachViewModel;
			// Runs once by hand, since no change event fires for a context already set at this
			// point.
			attachViewModel(this, EventArgs.Empty);

			Appearing += async (sender, args) =>
			{
				PopulateToolbar(BindingContext as AbsenceViewModel);
			};

			SizeChanged += (sender, args) =>
			{
				if (Device.OS != TargetPlatform.WinPhone)
				{
					SetCurrentPage();
				}

			};

			SetRowDefinitions();
		}

		private void SetRowDefinitions()
		{
			this.AbsenceGrid.RowDefinitions.Clear();
			this.AbsenceGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			// The second row fills the remaining height, except on WinPhone where it shrinks to
			// its content.
			this.AbsenceGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, Device.OS == TargetPlatform.WinPhone ? GridUnitType.Auto : GridUnitType.Star) });
		}

		void SetCurrentPage()
		{
			if (this.BindingContext is AbsenceViewModel viewModel)
			{
				this.CurrentPage = this.AbsenceContentPage;
			}
		}

		private void PopulateToolbar(AbsenceViewModel viewModel)
		{
			// Clearing first means the toolbar stays empty when there is no view model or another
			// tab is current.
			ToolbarItems.Clear();
			if (viewModel is null || CurrentPage != AbsenceContentPage)
			{
				return;
			}

			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDone, ToolbarItemOrder.Primary);
			this.PlatformToolbarPending.Populate(ToolbarItems);
		}

		private void AbsenceView_OnCurrentPageChanged(object sender, EventArgs e)
		{
			// Rebuilds on each tab switch, so the done item appears only while the content tab is
			// shown.
			PopulateToolbar(BindingContext as AbsenceViewModel);
		}
	}
}
