/*
 * Hosts push notifications in a page whose grid is rebuilt each time it appears and released when
 * it disappears. A list tap is cleared right away, and the toolbar is rebuilt whenever the view
 * model's GroupModeOn changes: a cancel and a remove-selected action while it is on, and a single
 * device-info action from the logon view model while it is off.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Quavilix.Sorbet.ViewModel;

namespace Quavilix.Sorbet.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PushNotificationsView : ContentPage
	{
		public PushNotificationsView()
		{
			InitializeComponent();

			var pushNotificationsList = this.FindByName<ListView>("PushNotificationsList");
			if (pushNotificationsList != null)
			{
				// Resetting SelectedItem to null keeps rows from staying highlighted, so tapping
				// the same item again still raises ItemSelected.
				pushNotificationsList.ItemSelected += (sender, args) =>
				{
					pushNotificationsList.SelectedItem = null;
				};
			}

			var vm = BindingContext;
			var pushViewModel = vm as PushNotificationsViewModel;
			// The toolbar only switches modes if BindingContext is already a
			// PushNotificationsViewModel when the constructor reads it here.
			if (pushViewModel != null)
			{
				pushViewModel.PropertyChanged += (sender, args) =>
				{
					if (args.PropertyName == nameof(PushNotificationsViewModel.GroupModeOn))
					{
						if (pushViewModel.GroupModeOn)
						{
							PopulateGroupModeOnToolbar(pushViewModel);
						}
						else
						{
							PopulateGroupModeOffToolbar(ViewModelLocator.Current.LogonViewModel);
						}
					}
				};
			}

			Appearing += (sender, args) =>
			{
				// Only on WinPhone is the group-off toolbar rebuilt on every appearance.
				if (Device.RuntimePlatform == "WinPhone")
				{
					PopulateGroupModeOffToolbar(ViewModelLocator.Current.LogonViewModel);
				}
			};
		}

		protected override void OnAppearing()
		{
			// A new grid is created on each appearance because OnDisappearing drops the previous
			// one.
			Content = new Controls.PushNotificationsGrid();

			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			Content = null;

			base.OnDisappearing();
		}

		private void PopulateGroupModeOffToolbar(LogonViewModel viewModel)
		{
			// Clearing first stops actions from piling up across mode changes.
			ToolbarItems.Clear();

			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDeviceInfo, ToolbarItemOrder.Primary);
		}

		private void PopulateGroupModeOnToolbar(PushNotificationsViewModel viewModel)
		{
			ToolbarItems.Clear();

			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformCancel, ToolbarItemOrder.Primary);
			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformRemoveSelectedItems, ToolbarItemOrder.Primary);
		}
	}
}
