/*
 * Lists push notifications and supports a group (multi-select) mode. Entering group mode on an
 * item marks it Grouped and adds it to GroupedItems. Ungrouping the last item cancels the mode
 * completely. Remove-selected is enabled only when every grouped item offers its own remove
 * command. It runs each of those commands, refreshes this view and the home view, and then clears
 * the grouping. Taps are passed on to the tapped item's own command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;

namespace Quavilix.Sorbet.ViewModel
{
    public class PushNotificationsViewModel : ExtendedViewModelBase, 
        IPushNotificationDisplayer,
        IViewTitleProvider,
        IGroupModeCommander,
        ICancelCommander,
        IRemoveSelectedItemsCommander,
        IRefreshable,
        IItemTappedCommander
    {
        /// <summary>
        /// Created on first read through GroupedItems, so that property never returns null.
        /// </summary>
        private List<IGroupable> _groupedItems;
        private bool _groupModeOn;
        public PushNotificationsViewModel(IAggregateService aggregateService) : base(aggregateService)
        {
        }
        public string ViewTitle => TermValue.PushNotificationsViewTitle;

        public List<IGroupable> AssociatedItems { get; set; }
        #region PerformEnterGroupMode
        public ICommand PerformEnterGroupMode => CreateCommand<IGroupable>(ExecuteEnterGroupMode, dropViewModel => CanExecuteEnterGroupMode);
        public bool CanExecuteEnterGroupMode => true;
        /// <summary>
        /// Marks and adds the item first, turns the mode on only if it is off, then re-raises the
        /// remove-command properties so the view re-evaluates them.
        /// </summary>
        public void ExecuteEnterGroupMode(IGroupable groupable)
        {
            Group(groupable);
            if (!GroupModeOn)
            {
                GroupModeOn = true;
            }
            PerformGroupModeRefresh();
            RaiseGroupRelatedPropertyChanges();
        }
        public void Group(IGroupable groupable)
        {
            groupable.Grouped = true;
            // Contains uses Equals, which compares notification Ids for PushNotificationViewModel,
            // so grouping the same notification twice adds no duplicate, although Grouped is set
            // again.
            if (!GroupedItems.Contains(groupable))
            {
                GroupedItems.Add(groupable);
            }
        }
        #endregion
        #region PerformExitGroupMode
        public void Ungroup(IGroupable groupable)
        {
            groupable.Grouped = false;
            // Removes the first equal element; an item that is not in the list leaves it
            // unchanged.
            GroupedItems.Remove(groupable);
        }
        public ICommand PerformExitGroupMode => CreateCommand<IGroupable>(ExecuteExitGroupMode, dropViewModel => CanExecuteExitGroupMode);
        public bool CanExecuteExitGroupMode => true;
        public void ExecuteExitGroupMode(IGroupable groupable)
        {
            Ungroup(groupable);
            // Example: with two grouped items, exiting one leaves one and the mode stays on;
            // exiting the second empties the list, so Cancel turns the mode off and returns
            // without raising the remove properties.
            if (GroupedItems.Count == 0)
            {
                ExecuteCancel();
                return;
            }
            PerformGroupModeRefresh();
            RaiseGroupRelatedPropertyChanges();
        }

        public bool GroupModeOn
        {
            get => _groupModeOn;
            set
            {
                // Raises both button flags, because each is derived from GroupModeOn; whenever
                // ShowButtons is true, exactly one of them is true.
                _groupModeOn = value;
                RaisePropertyChanged(() => GroupModeOn);
                RaisePropertyChanged(() => ShowNonGroupButtons);
                RaisePropertyChanged(() => ShowGroupButtons);
            }
        }
        public bool ShowGroupButtons => ShowButtons && GroupModeOn;
        public bool ShowNonGroupButtons => ShowButtons && !GroupModeOn;
        public List<IGroupable> GroupedItems
        {
            get => _groupedItems ?? (_groupedItems = new List<IGroupable>());
            set => _groupedItems = value;
        }

        private void PerformGroupModeRefresh()
        {

        }
        #endregion
        #region IGoupModeCancelCommander
        public ICommand PerformCancel => CreateCommand(ExecuteCancel, () => CanExecuteCancel);
        public bool CanExecuteCancel => true;
        public void ExecuteCancel()
        {
            // Every grouped item is cleared before the list is replaced, so no item keeps Grouped
            // set after the mode ends.
            foreach (var pushNotificationViewModel in GroupedItems)
            {
                pushNotificationViewModel.Grouped = false;
            }
            GroupedItems = new List<IGroupable>();
            GroupModeOn = false;
            PerformGroupModeRefresh();
        }
        public string CancelCommandText => TermValue.CancelCommandText;
        public string CancelCommandImage => Images.CommandImage.Cancel;
        
        #endregion

        #region IRemoveSelectedItemsCommander

        public ICommand PerformRemoveSelectedItems => CreateCommand(ExecuteRemoveSelectedItems, () => CanExecuteRemoveSelectedItems);

        public bool CanExecuteRemoveSelectedItems
        {
            get
            {
                // False when nothing is grouped or any grouped item lacks
                // IRemoveSelectedItemCommander; otherwise true only if all of them can execute.
                // Example: three grouped notification view models give true.
                var canExecute = false;
                if (GroupedRemoveSelectedItemCommanders != null)
                {
                    canExecute = GroupedRemoveSelectedItemCommanders.All(groupedRemoveSelectedItemCommander => groupedRemoveSelectedItemCommander.CanExecuteRemoveSelectedItem);
                }
                return canExecute;
            }
        }
        public void ExecuteRemoveSelectedItems()
        {
            // Disposing the wrapper at the end of the using block runs even if a removal throws.
            using (new IsBusyWrapper(this))
            {
                // Expects a non-null list, which CanExecuteRemoveSelectedItems checks. The list is
                // a fresh copy, so any changes the item commands make cannot disturb this loop.
                foreach (var groupedRemoveSelectedItemCommander in GroupedRemoveSelectedItemCommanders)
                {
                    groupedRemoveSelectedItemCommander.PerformRemoveSelectedItem.Execute(null);
                }
                this.SendActionMessage<PushNotificationsViewModel>(ActionMessageType.Refresh);
                this.SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);
                // Cancel runs last, after every removal and both refresh messages, and resets the
                // grouped flags and the mode.
                ExecuteCancel();
            }
        }
        public string RemoveSelectedItemsCommandText => TermValue.RemoveSelectedItemsCommandText;
        public string RemoveSelectedItemsCommandImage => Images.CommandImage.RemoveSelectedItems;

        public List<IRemoveSelectedItemCommander> GroupedRemoveSelectedItemCommanders
        {
            get
            {
                // Builds a new list on every get, and returns null when nothing is grouped or the
                // grouped items are of mixed kinds.
                if (GroupedItems.Count > 0)
                {
                    if (GroupedItems.All(groupedItem => groupedItem is IRemoveSelectedItemCommander))
                    {
                        return GroupedItems.Cast<IRemoveSelectedItemCommander>().ToList();
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Raises both the command and its flag so bound controls re-query whether removal is
        /// allowed.
        /// </summary>
        private void RaiseGroupRelatedPropertyChanges()
        {
            RaisePropertyChanged(() => PerformRemoveSelectedItems);
            RaisePropertyChanged(() => CanExecuteRemoveSelectedItems);
        }

        #endregion

        #region IRefreshable
        public void Refresh() => PushNotifications = null;
        #endregion
        #region IItemTappedCommander
        public ICommand PerformItemTapped => CreateCommand<object>(ExecuteItemTapped, item => CanExecuteItemTapped);

        public bool CanExecuteItemTapped => true;
        #endregion

        /// <summary>
        /// Passes the tap to the item's own command, with the item as its parameter; items that do
        /// not implement IItemTappedCommander are ignored.
        /// </summary>
        public void ExecuteItemTapped(object item)
        {
            (item as IItemTappedCommander)?.PerformItemTapped.Execute(item);
        }
    }
}
