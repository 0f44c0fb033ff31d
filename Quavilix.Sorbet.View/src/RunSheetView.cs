/*
 * A tabbed page that groups its jobs list by site and keeps only one group open at a time. Each
 * distinct site text gets a sequential integer group key, stored in a lookup reached through
 * GroupKeyToStringConverter. Once the native list control loads, the data view is cached, every
 * group is collapsed and the first one is expanded. Tapping a header collapses everything and
 * expands the tapped group. Each time the page appears, the toolbar is rebuilt and the view model
 * refreshed.
 */
using System;
using System.Linq;
using Quavilix.Sorbet.View.Converters;
using Quavilix.Sorbet.ViewModel;
using Telerik.XamarinForms.Common.Data;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RunSheetView : TabbedPage
    {
        #region Fields

        /// <summary>
        /// Null until the native control has loaded, so header taps before then do nothing.
        /// </summary>
        private IDataViewCollection _dataView;

        #endregion Fields

        #region Constructors

        public RunSheetView()
        {
            InitializeComponent();

            var delegateGroupDescriptor = new DelegateGroupDescriptor()
            {
                KeyExtractor = GroupKeyExtractor
            };

            JobsListView.GroupDescriptors.Add(delegateGroupDescriptor);

            // Removing before adding keeps each handler attached at most once.
            JobsListView.NativeControlLoaded -= JobsListViewOnNativeControlLoaded;
            JobsListView.NativeControlLoaded += JobsListViewOnNativeControlLoaded;

            JobsListView.GroupHeaderTapped -= JobsListViewOnGroupHeaderTapped;
            JobsListView.GroupHeaderTapped += JobsListViewOnGroupHeaderTapped;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Keys are handed out in first-seen order, using Count before Add, so sites "A", "B", "A"
        /// map to 0, 1, 0. Items that are not RunSheetJobViewModel get a null key.
        /// </summary>
        private object GroupKeyExtractor(object arg)
        {
            var item = arg as RunSheetJobViewModel;

            if (item != null)
            {
                if (!GroupKeyToStringConverter.GroupKeyLookup.ContainsKey(item.SiteText))
                {
                    GroupKeyToStringConverter.GroupKeyLookup.Add(item.SiteText, GroupKeyToStringConverter.GroupKeyLookup.Count);
                }

                return GroupKeyToStringConverter.GroupKeyLookup[item.SiteText];
            }

            return null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = BindingContext as RunSheetViewModel;
            if (viewModel != null)
            {
                this.PopulateToolbar(viewModel);
                viewModel.Refresh();
            }
        }

        private void JobsListViewOnGroupHeaderTapped(object sender, GroupHeaderTapEventArgs e)
        {
            if (_dataView != null)
            {
                // Collapsing first means only the tapped group stays open.
                _dataView.CollapseAll();

                foreach (var group in _dataView.GetGroups(null))
                {
                    if (group.Key == e.Key)
                    {
                        _dataView.ExpandGroup(group);
			            return;
                    }
                }
			}

        }

        private void JobsListViewOnNativeControlLoaded(object sender, EventArgs e)
        {
            try
            {
                _dataView = JobsListView.GetDataView();
                _dataView.CollapseAll();

                // The null-conditional covers a null group list; with no groups, nothing is
                // expanded.
                var group = _dataView.GetGroups(null)?.FirstOrDefault();
                if (group != null)
                {
                    _dataView.ExpandGroup(group);
                }
            }
            catch (Exception ex)
            {
                // Failures are tagged with the handler name and swallowed, leaving groups in
                // whatever state they were.
                ex.Tag("JobsListViewOnNativeControlLoaded", null);
                // Fail silently, not the end of the world 
            }
        }

        private void PopulateToolbar(RunSheetViewModel viewModel)
        {
            // Clearing first stops repeated appearances from stacking duplicate items.
            this.ToolbarItems.Clear();

            // The tag-writer item is added only when the NFC provider reports NFC support.
            if (viewModel != null
                && ViewModelLocator.Current.AggregateService.NfcProvider.HasNfc)
            {
                this.ToolbarItems.CreateToolbarItem(viewModel, () => viewModel.PerformTagWriter, Extensions.ToToolbarItemOrder(Device.RuntimePlatform));
            }

            // The platform toolbar is populated even when no items were added.
            this.PlatformToolbar.Populate(this.ToolbarItems);
        }

        #endregion Methods
    }
}
