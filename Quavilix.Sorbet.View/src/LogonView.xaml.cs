using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.View.Interfaces;
using System.Linq.Expressions;

namespace Quavilix.Sorbet.View
{
  [XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class LogonView : ContentPage, IToolbarPopulator
	{
		/// <summary>
		/// Raised only after the Windows toolbar items are built in Appearing, so subscribers know
		/// the items now exist.
		/// </summary>
		public event System.Action ToolbarPopulated;

		public LogonView()
		{
			InitializeComponent();

			// Every handler below uses this same shared LogonViewModel instance, so bindings and
			// toolbar commands act on one state.
			this.BindingContext = ViewModelLocator.Current.LogonViewModel;

			// Hide the navigation bar on every platform except Windows
			if (Device.OS != TargetPlatform.Windows)
			{
				NavigationPage.SetHasNavigationBar(this, false);
			}

			// Setup / attach any device dependent variables etc.
			this.AttachIsPortrait(ViewModelLocator.Current.LogonViewModel);

			// Setup actions
			this.Appearing += (sender, args) =>
	 {
		 // Toolbar items on Windows platforms need to be created after the page has appeared.
		 if (Device.OS == TargetPlatform.WinPhone || Device.OS == TargetPlatform.Windows)
		 {
			 // This runs on every Appearing, so the toolbar is emptied before the four items are
			 // added again.
			 ToolbarItems.Clear();
			 PopulateToolbar(ViewModelLocator.Current.LogonViewModel);
			 RaiseToolbarPopulated();
		 }

		 // Setup the page
		 ViewModelLocator.Current.LogonViewModel.SendActionMessage<LogonViewModel>(ActionMessageType.Refresh);
	 };
		}

		public void RaiseToolbarPopulated()
		{
			ToolbarPopulated?.Invoke();
		}

		/// <summary>
		/// Items are added in this order, which is the order the toolbar shows them.
		/// </summary>
		void PopulateToolbar(LogonViewModel viewModel)
		{
			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformViewTandC, ToolbarItemOrder.Primary);
			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDeviceInfo, ToolbarItemOrder.Primary);
			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformClear, ToolbarItemOrder.Primary);
			ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformLogon, ToolbarItemOrder.Primary);
		}
	}
}
