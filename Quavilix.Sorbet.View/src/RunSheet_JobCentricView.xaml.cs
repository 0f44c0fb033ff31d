/*
 * Shows the run sheet as a tabbed page of job rows. Each time the page appears, it rebuilds its
 * toolbar and has the RunSheetViewModel from its binding context refresh itself and then send a
 * refresh message.
 */
using Acr.UserDialogs;
using Quavilix.Sorbet.ViewModel;
using System.Linq.Expressions;
using Telerik.XamarinForms.Common.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RunSheet_JobCentricView : TabbedPage
    {
        private IDataViewCollection _dataView;

        public RunSheet_JobCentricView()
        {
            InitializeComponent();

            // Each job is one expander row, built in code (RunSheet_JobCentricView.JobTemplate).
            JobsListView.ItemTemplate = new DataTemplate(LoadJobTemplate);
        }

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // If the binding context is missing or of another type, this is null and the toolbar
            // and refresh are both skipped.
            var viewModel = BindingContext as RunSheetViewModel;
            if (viewModel != null)
            {
                PopulateToolbar(viewModel);
                viewModel.Refresh();
                viewModel.SendActionMessage<RunSheetViewModel>(ActionMessageType.Refresh);
            }
        }

        #endregion Events

        private void PopulateToolbar(RunSheetViewModel viewModel)
        {
            // OnAppearing can run many times, so the old items are removed first; without this,
            // each return to the page would add duplicates.
            ToolbarItems.Clear();

            // The tag writer item is offered only on devices that report NFC.
            if (viewModel != null && ViewModelLocator.Current.AggregateService.NfcProvider.HasNfc)
                ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformTagWriter,
                    Device.RuntimePlatform.ToToolbarItemOrder());

            // The sheet's own end command: no other page of the run sheet offers it.
            ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformEndRunSheet,
                Device.RuntimePlatform.ToToolbarItemOrder());

            // This is called last, so the platform receives the finished list.
            PlatformToolbar.Populate(ToolbarItems);
        }
    }
}
