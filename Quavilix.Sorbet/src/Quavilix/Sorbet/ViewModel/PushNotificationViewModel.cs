/*
 * Wraps one PushNotification for display in a list, exposing its title, message, type, received
 * time, icon, colour and opacity. Its Grouped flag is written straight to the model and saved
 * through ModelService.Update. Equality and hashing use only the notification Id, so a grouping
 * list treats two wrappers of the same notification as one item. The remove command deletes the
 * notification through ModelService and asks the task list to refresh.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;

namespace Quavilix.Sorbet.ViewModel
{
    public class PushNotificationViewModel : ExtendedViewModelBase, 
        IGroupable, 
        IRemoveSelectedItemCommander,
        IItemTappedCommander
    {
        private readonly PushNotification _pushNotification;
        public PushNotificationViewModel(PushNotification pushNotification, IAggregateService aggregateService) : base(aggregateService)
        {
            _pushNotification = pushNotification;
        }
        public string Title => PushNotification.Title;
        public string Message => PushNotification.Message;
        /// <summary>
        /// The stored type value is cast to the PushNotificationType enum.
        /// </summary>
        public PushNotificationType Type => (PushNotificationType)PushNotification.Type;

        /// <summary>
        /// The setter saves the change right away, then raises BackgroundColour as well because
        /// that value is derived from Grouped.
        /// </summary>
        public bool Grouped
        {
            get => PushNotification.IsGrouped;
            set
            {
                PushNotification.IsGrouped = value;
                ModelService.Update(PushNotification);
                RaisePropertyChanged(() => Grouped);
                RaisePropertyChanged(() => BackgroundColour);
            }
        }
        /// <summary>
        /// Ungrouped items get an empty colour; grouped ones get the configured highlight.
        /// </summary>
        public string BackgroundColour => !Grouped ? string.Empty : TermValue.GroupedBackgroundColour;
        public bool IsEnabled => true;
        public string PushNotificationTypeImage
        {
            get
            {
                // The switch has only a default branch, so every type yields the display-message
                // icon; the colour switch below works the same way.
                switch (Type)
                {
                    default:
                        return Images.Icon.PushNotificationType.DisplayMessage;
                }
            }
        }
        public string PushNotificationTypeColor
        {
            get
            {
                switch (Type)
                {
                    default:
                        return TermValue.PushNotificationTypeDisplayMessageColor;
                }
            }
        }
        /// <summary>
        /// Processed notifications are drawn at half opacity and unprocessed ones fully opaque.
        /// </summary>
        public double ProcessedItemOpacity => _pushNotification.IsProcessed ? 0.5 : 1d;
        public PushNotification PushNotification => _pushNotification;

        /// <summary>
        /// Two wrappers are equal when their notifications share an Id; null or any other type
        /// gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PushNotificationViewModel;

            if (other != null)
            {
                return PushNotification.Id.Equals(other.PushNotification.Id);
            }

            return false;
        }

        /// <summary>
        /// Hashes the same Id that Equals compares, so equal wrappers always share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return PushNotification.Id.GetHashCode();
        }
        #region PerformRemoveSelectedItem
        public ICommand PerformRemoveSelectedItem => CreateCommand(ExecuteRemoveSelectedItem, () => CanExecuteRemoveSelectedItem);

        public bool CanExecuteRemoveSelectedItem => true;

        public void ExecuteRemoveSelectedItem()
        {
            // Removes the notification from the model before the refresh, so the refreshed list no
            // longer holds it.
            ModelService.Remove(_pushNotification);
            this.SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
        }
        #endregion
        #region IItemTappedCommander
        public ICommand PerformItemTapped => CreateCommand<object>(ExecuteItemTapped, pushNotificationViewModel => CanExecuteItemTapped);

        public bool CanExecuteItemTapped => true;
        public void ExecuteItemTapped(object item)
        {
        }
        #endregion

        /// <summary>
        /// The "g" standard format gives a short date plus a short time in the current culture.
        /// </summary>
        public string ReceivedDateTimeText => _pushNotification.ReceivedDateTime.ToString("g");
    }
}
