/*
 * Builds this tabbed forms page's toolbar from the shared SmartFormsViewModel, reached through
 * ViewModelLocator. On appearing, it resets the toolbar service and repopulates the items. On iOS
 * it then calls HandleBack on any selected task type, and finally calls
 * FixToolBarItemsNotAppearingOnAndroid. While attached, the view model's RefreshToolbar callback
 * points at this page, so the view model can request a rebuild.
 */
using System;
using System.ComponentModel;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmartFormsView : TidyTabbedPage
	{
		public SmartFormsView() { InitializeComponent(); }

		private void PopulateToolbar(SmartFormsViewModel viewModel)
		{
			// Clearing first keeps repeated rebuilds, on each appearance and each refresh, from
			// stacking duplicate items.
			ToolbarItems.Clear();

			// Only the modes in which the forms are the main page (Pre, PostSave) get the log-off
			// item; pushed forms leave the toolbar empty.
			switch (viewModel.EventMode)
			{
				case EventMode.Pre:
				case EventMode.PostSave:

					ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformLogOff, ToolbarItemOrder.Primary);
					break;
			}
		}

		protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs) { }

		protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args) { }

		protected override void AttachPropertyChanged()
		{
			ViewModelLocator.Current.SmartFormsViewModel.RefreshToolbar = SmartFormsViewModelOnRefreshToolbar;
		}

		protected override void DetachPropertyChanged()
		{
			// Nulling the callback stops the view model from calling back into this page after
			// detach.
			ViewModelLocator.Current.SmartFormsViewModel.RefreshToolbar = null;
		}

		protected override void OnAppearing(object sender, EventArgs eventArgs)
		{
			base.OnAppearing(sender, eventArgs);

			ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();
			PopulateToolbar(ViewModelLocator.Current.SmartFormsViewModel);

			if (Device.RuntimePlatform == Device.iOS)
			{
				if (ViewModelLocator.Current.SmartFormsViewModel.SelectedTaskTypeViewModel != null)
				{
					ViewModelLocator.Current.SmartFormsViewModel.SelectedTaskTypeViewModel.HandleBack();
				}
			}

			this.FixToolBarItemsNotAppearingOnAndroid();
		}

		private void SmartFormsViewModelOnRefreshToolbar()
		{
			// Posts the rebuild to the main thread, and unlike OnAppearing it takes the view model
			// from BindingContext.
			Device.BeginInvokeOnMainThread(() =>
				PopulateToolbar(BindingContext as SmartFormsViewModel));
		}
	}
}
