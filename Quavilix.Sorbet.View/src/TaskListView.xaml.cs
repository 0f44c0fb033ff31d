/*
 * Builds the task list page's toolbar from the task list view model's flags and the current
 * platform, and keeps it current. The toolbar is rebuilt when the page appears, when NFC
 * availability changes, when the view model invokes its RefreshToolbar callback, and, on Android
 * and Windows targets, when LogonName changes. AttachPropertyChanged hooks these triggers and
 * DetachPropertyChanged unhooks them. Every rebuild starts from an empty toolbar, so the result
 * depends only on current state.
 */
using System;
using System.ComponentModel;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.View.Interfaces;
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskListView : IToolbarPopulator
    {
        public event Action ToolbarPopulated;

        public TaskListView()
        {
            InitializeComponent();

            // On iOS the toolbar is built once at construction from the locator's view model
            // rather than from BindingContext.
            if (Device.OS == TargetPlatform.iOS)
            {
                PopulateToolbar(ViewModelLocator.Current.TaskListViewModel);
            }
        }

        private void TaskListViewModelOnRefreshToolbar()
        {
            // Marshals onto the main thread so the toolbar collection is changed there, whatever
            // thread the view model calls from.
            Device.BeginInvokeOnMainThread(
                () => { PopulateToolbar(BindingContext as TaskListViewModel);});
        }

        private void NfcProviderOnHasNfcChanged()
        {
            // Unlike the refresh callback, this rebuilds on whichever thread raises HasNfcChanged.
            PopulateToolbar(BindingContext as TaskListViewModel);
        }

        public void RaiseToolbarPopulated()
        {
            ToolbarPopulated?.Invoke();
        }

        private void PopulateToolbar(TaskListViewModel viewModel)
        {
            // Clearing first lets repeated calls rebuild without duplicating items; a null view
            // model leaves the toolbar empty.
            ToolbarItems.Clear();

            if (viewModel != null)
            {
                // The Start item appears only on iOS devices that report NFC.
                if (Device.OS == TargetPlatform.iOS &&
                    ViewModelLocator.Current.AggregateService.NfcProvider.HasNfc)
                {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformStart, ToolbarItemOrder.Primary);
                }

                // Scan and smart forms are added unconditionally whenever a view model is present.
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformScan, ToolbarItemOrder.Primary);
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformSmartForms, ToolbarItemOrder.Primary);

                if (viewModel.CanExecuteHome)
                {
                    // ToToolbarItemOrder chooses primary or secondary placement from the runtime
                    // platform string.
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformHome,
                        Device.RuntimePlatform.ToToolbarItemOrder());
                }

                if (viewModel.CanShowWorkloadOptions)
                {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformWorkloadOptions,
                        Device.RuntimePlatform.ToToolbarItemOrder());
                }

                // Tag writing needs NFC but, unlike Start, is offered on any platform.
                if (ViewModelLocator.Current.AggregateService.NfcProvider.HasNfc)
                {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformTagWriter,
                        Device.RuntimePlatform.ToToolbarItemOrder());
                }

                switch (Device.OS)
                {
                    case TargetPlatform.Android:
                    case TargetPlatform.WinPhone:
                    case TargetPlatform.Windows:

                        // Logon prompt and shift data are offered only on these platforms and only
                        // when secondary logon is allowed.
                        if (viewModel.AllowSecondaryLogon)
                        {
                            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformLogonPrompt,
                                ToolbarItemOrder.Secondary);
                            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformShiftData,
                                ToolbarItemOrder.Secondary);
                        }

                        // The old "Current" entry is removed by name before a new one is added
                        // with the text "Current : " followed by LogonName.
                        ToolbarItems.RemoveToolbarItem("Current");
                        ToolbarItems.CreateToolbarItem($"Current : {viewModel.LogonName}");
                        break;
                }

                if (viewModel.CanExecuteSmartDocs)
                {
                    ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformSmartDocs,
                        Device.RuntimePlatform.ToToolbarItemOrder());
                }

                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformLogOff,
                    Device.RuntimePlatform.ToToolbarItemOrder());

                // Runs after all items are added, so the platform toolbar receives the complete
                // set.
                PlatformToolbar.Populate(ToolbarItems);
            }
        }

        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);
            // The toolbar service is set before the rebuild, and ToolbarPopulated fires only after
            // the rebuild completes.
            ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();
            PopulateToolbar(BindingContext as TaskListViewModel);
            RaiseToolbarPopulated();
            // The refresh message goes to the locator's view model, not to BindingContext.
            ViewModelLocator.Current.TaskListViewModel.SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
            this.DismissKeyboard(TimeSpan.FromSeconds(1));
            this.FixToolBarItemsNotAppearingOnAndroid();
        }
        /// <summary>
        /// Changing pages executes the cancel command if the binding context supports one;
        /// otherwise nothing happens.
        /// </summary>
        protected override void OnCurrentPageChanged(object sender, EventArgs eventArgs)
        {
            if (BindingContext is ICancelCommander commander)
            {
                commander.PerformCancel.Execute(null);
            }
        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only LogonName changes trigger a rebuild, and only on the platforms that show the
            // "Current" item.
            if (args.PropertyName == nameof(TaskListViewModel.LogonName))
            {
                switch (Device.OS)
                {
                    case TargetPlatform.Android:
                    case TargetPlatform.WinPhone:
                    case TargetPlatform.Windows:

                            PopulateToolbar(ViewModelLocator.Current.TaskListViewModel);

                        break;
                }
            }
        }

        protected override void AttachPropertyChanged()
        {
            // Removing before adding keeps repeated attach calls from subscribing the handler
            // twice.
            ViewModelLocator.Current.TaskListViewModel.PropertyChanged -= OnPropertyChanged;
            ViewModelLocator.Current.TaskListViewModel.PropertyChanged += OnPropertyChanged;
            ViewModelLocator.Current.AggregateService.NfcProvider.HasNfcChanged -= NfcProviderOnHasNfcChanged;
            ViewModelLocator.Current.AggregateService.NfcProvider.HasNfcChanged += NfcProviderOnHasNfcChanged;
            // RefreshToolbar holds a single delegate, so this assignment replaces any earlier one;
            // detaching sets it back to null.
            ViewModelLocator.Current.TaskListViewModel.RefreshToolbar = TaskListViewModelOnRefreshToolbar;
        }

        protected override void DetachPropertyChanged()
        {
            ViewModelLocator.Current.TaskListViewModel.PropertyChanged -= OnPropertyChanged;
            ViewModelLocator.Current.AggregateService.NfcProvider.HasNfcChanged -= NfcProviderOnHasNfcChanged;
            ViewModelLocator.Current.TaskListViewModel.RefreshToolbar = null;
        }
    }
}
