/*
 * Shows the tag-writing page and keeps its toolbar in step with the bound WriteTagViewModel. On
 * appearing, it resets the shared toolbar and, on Android and Windows targets, builds the page's
 * own items from whichever commands the view model currently allows. A view-model change to
 * ReadyToWriteTag rebuilds those items, so the visible actions track the tag-writing state.
 */
using Quavilix.Sorbet.ViewModel;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WriteTagView
    {
        public WriteTagView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing(object sender, System.EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);
            ViewModelLocator.Current.AggregateService.ToolbarService.SetToolbar();


            // Only the listed targets get items built here; on any other platform the toolbar is
            // left as the toolbar service set it.
            switch (Device.OS)
            {
                case TargetPlatform.Android:
                case TargetPlatform.WinPhone:
                case TargetPlatform.Windows:
                    PopulateToolbar(BindingContext as WriteTagViewModel);
                    break;

            }


            this.FixToolBarItemsNotAppearingOnAndroid();
        }

        private void PopulateToolbar(WriteTagViewModel viewModel)
        {
            // Clearing first lets a rebuild replace the previous set instead of appending
            // duplicates; items appear in the order Scan, Done, Validate, Cancel, each only if its
            // CanExecute flag is true at this moment.
            this.ToolbarItems.Clear();

            if (viewModel.CanExecuteScan)
            {
                this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformScan, ToolbarItemOrder.Primary);
            }

            if (viewModel.CanExecuteDone)
            {
                this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformDone, ToolbarItemOrder.Primary);
            }

            if (viewModel.CanExecuteValidate)
            {
                this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformValidate, ToolbarItemOrder.Primary);
            }

            if (viewModel.CanExecuteCancel)
            {
                this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformCancel, ToolbarItemOrder.Primary);
            }
        }

        protected override void OnCurrentPageChanged(object sender, System.EventArgs eventArgs)
        {
        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                // Other property changes do not alter the toolbar.
                case "ReadyToWriteTag":
                    PopulateToolbar(BindingContext as WriteTagViewModel);
                    break;

            }

        }

        protected override void AttachPropertyChanged()
        {
            var vm = this.BindingContext as WriteTagViewModel;
            if (vm != null)
            {
                // Removing before adding keeps one subscription, so repeated attaches never call
                // the handler twice per change.
                vm.PropertyChanged -= OnPropertyChanged;
                vm.PropertyChanged += OnPropertyChanged;
            }


        }

        protected override void DetachPropertyChanged()
        {
            var vm = this.BindingContext as WriteTagViewModel; if (vm != null) { vm.PropertyChanged -= OnPropertyChanged; }
        }
    }
}
