 /*
  * Shows one roster entry from the shared view model as a page with a toolbar and a map. The
  * constructor binds the page to that view model and rebuilds the toolbar when it reports a change
  * named Status or PerformDone. Each time the page appears, the toolbar is rebuilt and the map is
  * centred on the view model's coordinates with a labelled pin.
  */
 using System;

using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Quavilix.Sorbet.ViewModel;

namespace Quavilix.Sorbet.View {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RosterView : ContentPage {

		public RosterView() {
			InitializeComponent();
			BindingContext = ViewModelLocator.Current.RosterViewModel;
			ViewModelLocator.Current.RosterViewModel.PropertyChanged += (sender, args) => {
				switch(args.PropertyName) {
					case "Status":
					case "PerformDone":
						PopulateToolbar(ViewModelLocator.Current.RosterViewModel);
						break;
				}
			};

			Appearing += (sender, args) => {
				PopulateToolbar(ViewModelLocator.Current.RosterViewModel);

				try {
					var position = new Position(ViewModelLocator.Current.RosterViewModel.Latitude, ViewModelLocator.Current.RosterViewModel.Longitude);
					MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(0.1)));
					MyMap.Pins.Add(new Pin { Label = ViewModelLocator.Current.RosterViewModel.LocationName, Position = position, Address = ViewModelLocator.Current.RosterViewModel.LocationForDisplay });
				} catch (Exception exception) {
					exception.Tag();
					MyMap.IsVisible = false;
				}
			};
		}

		private void PopulateToolbar(RosterViewModel viewModel) {
			// Clearing first lets repeated calls replace the items instead of stacking duplicates.
			ToolbarItems.Clear();

			if(viewModel.CanExecuteDisplayNotes) {
				ToolbarItems.CreateToolbarItem(
					viewModel,
					() => viewModel.PerformDisplayNotes,
					ToolbarItemOrder.Primary
				);
			}

			if(viewModel.CanExecuteSmartDocs) {
				ToolbarItems.CreateToolbarItem(
					viewModel,
					() => viewModel.PerformSmartDocs,
					ToolbarItemOrder.Primary
				);
			}

			// The Drive item is always added, and the order of these calls sets the order of the
			// items.
			ToolbarItems.CreateToolbarItem(
				viewModel,
				() => viewModel.PerformDrive,
				ToolbarItemOrder.Primary
			);

			if(ViewModelLocator.Current.RosterViewModel.AllowRosterStateChangePostConfirmation) {
				ToolbarItems.CreateToolbarItem(
					viewModel,
					() => viewModel.PerformDone,
					ToolbarItemOrder.Primary
				);
			}

			PlatformToolbar.Populate(ToolbarItems);
		}
	}
}
