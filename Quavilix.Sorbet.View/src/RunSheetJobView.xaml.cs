/*
 * A tabbed run-sheet job page that builds its toolbar from the RunSheetJobViewModel in its
 * BindingContext. On appearing it fills the toolbar and refreshes the view model. While subscribed
 * to the view model's PropertyChanged, it rebuilds the toolbar whenever CanExecuteScan changes.
 * The navigation handler pops the page off the navigation stack.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using GalaSoft.MvvmLight;

using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;


namespace Quavilix.Sorbet.View {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RunSheetJobView : TidyTabbedPage {
		public RunSheetJobView() : this(null) {
			// Each activity's row is the one CreateJobItemCell builds.
			ActivitiesListView.ItemTemplate = new DataTemplate(CreateJobItemCell);
		}
		private async void navigation_clicked(object sender, EventArgs eventArgs) {
			await Navigation.PopAsync();
		}
		protected override void OnAppearing(object sender, EventArgs eventArgs) {
			base.OnAppearing(sender, eventArgs);

			// we do this here because you can't create toolbar items until rendering has finished
			RunSheetJobViewModel viewModel = BindingContext as RunSheetJobViewModel;
			if (viewModel != null) {
				this.PopulateToolbar(viewModel);
				viewModel.Refresh();
			}
		}
		private void PopulateToolbar(RunSheetJobViewModel viewModel) {
			// Clearing first lets this run on every appearance and every CanExecuteScan change
			// without piling up duplicate items.
			ToolbarItems.Clear();
			if (viewModel != null) {
				// The start item is added only on iOS when the NFC provider reports NFC, while the
				// scan item is added whenever a view model is present.
				if (Device.OS == TargetPlatform.iOS && ViewModelLocator.Current.AggregateService.NfcProvider.HasNfc) {
					ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformStart, ToolbarItemOrder.Primary);
				}
				ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformScan, ToolbarItemOrder.Primary);
				this.PlatformToolbarInfo.Populate(ToolbarItems);

			}
		}
		protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs) {
		}
		protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args) {
			switch (args.PropertyName) {
				case ("CanExecuteScan"):
					this.PopulateToolbar(BindingContext as RunSheetJobViewModel);
					break;
			}
		}
		protected override void AttachPropertyChanged() {
			RunSheetJobViewModel viewModel = this.BindingContext as RunSheetJobViewModel;
			if (viewModel != null) {
				// Removing before adding keeps the handler subscribed at most once, even if attach
				// runs repeatedly for the same view model.
				viewModel.PropertyChanged -= this.OnPropertyChanged;
				viewModel.PropertyChanged += this.OnPropertyChanged;
			}
		}
		protected override void DetachPropertyChanged() {
			RunSheetJobViewModel viewModel = this.BindingContext as RunSheetJobViewModel;
			if (viewModel != null) {
				viewModel.PropertyChanged -= this.OnPropertyChanged;
			}
		}
	}
}
