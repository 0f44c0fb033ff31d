/*
 * Lists the recorded shifts as ShiftDataItemViewModel rows built from ModelService.ShiftDataItems.
 * The collection is created lazily and filled on the first read that finds it empty while the
 * model has items, and later reads return the same rows without rebuilding them. Reset drops the
 * collection so that the next read builds a fresh one from the model's current items. Going back
 * asks the task list to refresh.
 */
using System.Collections.ObjectModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;

namespace Quavilix.Sorbet.ViewModel
{
    public class ShiftDataViewModel : 
        ExtendedViewModelBase, 
        IResettable, 
        IViewTitleProvider,
        IBackHandler
    {
        private ObservableCollection<ShiftDataItemViewModel> _shiftDataItems;

        public ShiftDataViewModel(IAggregateService aggregateService) : base(aggregateService)
        {
        }

        public string ShiftDataTitle => TermValue.ShiftDataTitle;

        /// <summary>
        /// Every read calls PopulateShiftDataItems, but that method adds rows only while the
        /// collection is empty, so repeated reads never duplicate them.
        /// </summary>
        public ObservableCollection<ShiftDataItemViewModel> ShiftDataItems
        {
            get
            {
                if (_shiftDataItems == null)
                {
                    _shiftDataItems = new ObservableCollection<ShiftDataItemViewModel>();
                }

                PopulateShiftDataItems();

                return _shiftDataItems;
            }
        }

        private void PopulateShiftDataItems()
        {
            // are there shift data items
            if (_shiftDataItems.Count == 0 && ModelService.ShiftDataItems.Count > 0)
            {
                // go through each shift data item
                foreach (var shiftDataItem in ModelService.ShiftDataItems)
                {
                    // Each row gets the shared aggregate service so that it can look up its own
                    // logon through ModelService.
                    _shiftDataItems.Add(CreateShiftDataItemViewModel(shiftDataItem));
                }
            }
        }

        private ShiftDataItemViewModel CreateShiftDataItemViewModel(ShiftDataItem shiftDataItem)
        {
            return new ShiftDataItemViewModel(
                shiftDataItem,
                AggregateService
                );
        }

        public void Reset()
        {
            _shiftDataItems = null;
        }

        public string ViewTitle => TermValue.ShiftDataViewTitle;

        #region IBackHandler

        public void HandleBack()
        {
            SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
        }

        #endregion
    }
}
