/*
 * Builds this tabbed page's toolbar from its FindBluetoothDevicesViewModel binding context. It
 * builds it when the page appears, and rebuilds it whenever the view model reports a change to
 * StartCommandImage. The attach and detach overrides subscribe to and unsubscribe from the view
 * model's PropertyChanged events.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class FindBluetoothDevicesView : TidyTabbedPage
  {
    public FindBluetoothDevicesView()
    {
      InitializeComponent();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      if (BindingContext is FindBluetoothDevicesViewModel viewModel)
      {
        PopulateToolbar(viewModel);
      }
    }

    private void PopulateToolbar(FindBluetoothDevicesViewModel viewModel)
    {
      // Clearing first keeps repeated rebuilds from stacking duplicate toolbar items.
      ToolbarItems.Clear();

      if (viewModel != null)
      {
        // Adds a single primary toolbar item for the view model's PerformStart.
        Extensions.CreateToolbarItem(ToolbarItems, viewModel, () => viewModel.PerformStart, ToolbarItemOrder.Primary);
      }

    }

    protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs)
    {
    }

    protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
    {

      // Only a StartCommandImage change triggers a rebuild, so the toolbar icon follows that
      // image.
      if (args.PropertyName == nameof(FindBluetoothDevicesViewModel.StartCommandImage))
      {
        if (BindingContext is FindBluetoothDevicesViewModel viewModel)
        {
          PopulateToolbar(viewModel);
        }
      }
    }

    protected override void AttachPropertyChanged()
    {
      if (BindingContext is FindBluetoothDevicesViewModel viewModel)
      {
        // Removing before adding means a repeated attach still leaves one subscription, so each
        // change rebuilds the toolbar once.
        viewModel.PropertyChanged -= OnPropertyChanged;
        viewModel.PropertyChanged += OnPropertyChanged;
      }
    }

    protected override void DetachPropertyChanged()
    {
      if (BindingContext is FindBluetoothDevicesViewModel viewModel)
      {
        viewModel.PropertyChanged -= OnPropertyChanged;
      }
    }
  }
}
