/*
 * A tabbed page whose toolbar is rebuilt from the bound WorkloadOptionsViewModel when the page
 * appears, when the view model's LogonName changes on Android, WinPhone or Windows, and when the
 * NFC provider reports a change in NFC availability. PopulateToolbar does every rebuild. It clears
 * the items, adds commands based on the platform, the NFC state and the view model, and then hands
 * the list to PlatformToolbar. AttachPropertyChanged and DetachPropertyChanged subscribe to and
 * unsubscribe from the view model held by ViewModelLocator.Current and the NFC provider.
 */
using System;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.View.Interfaces;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkloadOptionsView : TidyTabbedPage, IToolbarPopulator
    {
        #region Constructors

        public WorkloadOptionsView()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// The Start and tag writer items depend on HasNfc, so a change in NFC availability
        /// triggers a full rebuild.
        /// </summary>
        private void NfcProviderOnHasNfcChanged()
        {
            PopulateToolbar(BindingContext as WorkloadOptionsViewModel);
        }

        #region Methods

        public event Action ToolbarPopulated;

        /// <summary>
        /// OnAppearing raises this after PopulateToolbar, so subscribers see the finished toolbar.
        /// </summary>
        public void RaiseToolbarPopulated()
        {
            ToolbarPopulated?.Invoke();
        }

        private void PopulateToolbar(WorkloadOptionsViewModel viewModel)
        {
            // Clearing first makes each rebuild start from nothing. With a null view model, for
            // example a BindingContext of another type, the toolbar stays empty.
            ToolbarItems.Clear();

            if (viewModel == null)
                return;

            if (Xamarin.Forms.Device.OS == TargetPlatform.Windows)
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformPullToRefresh);

            // Start is shown only on iOS with NFC, while the tag writer below is shown on any
            // platform with NFC.
            if (ViewModelLocator.Current.AggregateService.NfcProvider.HasNfc && Device.OS == TargetPlatform.iOS)
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformStart);

            if (viewModel.CanExecuteHome)
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformHome, Device.RuntimePlatform.ToToolbarItemOrder());

            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformOpenScanning, Device.RuntimePlatform.ToToolbarItemOrder());

            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformScan);

            if (ViewModelLocator.Current.AggregateService.NfcProvider.HasNfc)
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformTagWriter, Device.RuntimePlatform.ToToolbarItemOrder());

            // Only these three platforms get a text item with the logon name.
            switch (Device.OS)
            {
                case TargetPlatform.Android:
                case TargetPlatform.WinPhone:
                case TargetPlatform.Windows:
                    ToolbarItems.RemoveToolbarItem("Current");
                    ToolbarItems.CreateToolbarItem($"Current : {viewModel.LogonName}");
                    break;
            }

            // Log off is always the last item added.
            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformLogOff, Device.RuntimePlatform.ToToolbarItemOrder());

            // The platform toolbar receives the list only after every item is in place.
            PlatformToolbar.Populate(ToolbarItems);
        }

        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);

            // The toolbar service is set up before the items are built.
            ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();
            
            PopulateToolbar(BindingContext as WorkloadOptionsViewModel);

            RaiseToolbarPopulated();

            this.DismissKeyboard(TimeSpan.FromMilliseconds(500));
            this.FixToolBarItemsNotAppearingOnAndroid();
        }

        /// <summary>
        /// Left empty, so switching tabs does not rebuild the toolbar.
        /// </summary>
        protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// Only a LogonName change triggers a rebuild, and only on the platforms that show that
        /// name in the toolbar.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(WorkloadOptionsViewModel.LogonName):
                    switch (Device.OS)
                    {
                        case TargetPlatform.Android:
                        case TargetPlatform.WinPhone:
                        case TargetPlatform.Windows:
                            PopulateToolbar(BindingContext as WorkloadOptionsViewModel);
                            break;
                    }
                    break;
            }
        }

        protected override void AttachPropertyChanged()
        {
            // Removing a handler before adding it keeps exactly one subscription, even if attach
            // runs more than once.
            ViewModelLocator.Current.WorkloadOptionsViewModel.PropertyChanged -= OnPropertyChanged;
            ViewModelLocator.Current.WorkloadOptionsViewModel.PropertyChanged += OnPropertyChanged;

            ViewModelLocator.Current.AggregateService.NfcProvider.HasNfcChanged -= NfcProviderOnHasNfcChanged;
            ViewModelLocator.Current.AggregateService.NfcProvider.HasNfcChanged += NfcProviderOnHasNfcChanged;
        }

        protected override void DetachPropertyChanged()
        {
            // This undoes both subscriptions made in AttachPropertyChanged.
            ViewModelLocator.Current.WorkloadOptionsViewModel.PropertyChanged -= OnPropertyChanged;

            ViewModelLocator.Current.AggregateService.NfcProvider.HasNfcChanged -= NfcProviderOnHasNfcChanged;
        }

        #endregion
    }
}
