/*
 * Carries one message between view models and the view layer: either a navigation type or an
 * action type, plus optional message box title and text, notification type, callbacks and button
 * labels. Each constructor fills a different subset. Any field a constructor does not set keeps
 * its default: enums get their default value, strings and delegates stay null. Properties with
 * private setters are fixed at construction. The actions, extra labels, back-navigation count and
 * binding context can be assigned afterwards.
 */
using System;
using Quavilix.Sorbet.Model;
namespace Quavilix.Sorbet.ViewModel
{
    public class MessageResponse
    {
        /// <summary>
        /// Sets navigation, title, text and the OK/Cancel callbacks; NotificationType keeps its
        /// default value.
        /// </summary>
        public MessageResponse(
            NavigationMessageType navigationMessageType,
            string messageBoxTitle,
            string messageBoxMessage,
            Action okAction,
            Action cancelAction)
        {
            NavigationMessageType = navigationMessageType;
            MessageBoxTitle = messageBoxTitle;
            MessageBoxMessage = messageBoxMessage;
            OkAction = okAction;
            CancelAction = cancelAction;
        }

        /// <summary>
        /// Same as the five-argument form, but also fixes the NotificationType.
        /// </summary>
        public MessageResponse(
            NavigationMessageType navigationMessageType,
            string messageBoxTitle,
            string messageBoxMessage,
            NotificationType notificationType,
            Action okAction,
            Action cancelAction)
        {
            NavigationMessageType = navigationMessageType;
            MessageBoxTitle = messageBoxTitle;
            MessageBoxMessage = messageBoxMessage;
            NotificationType = notificationType;
            OkAction = okAction;
            CancelAction = cancelAction;
        }
        /// <summary>
        /// The only constructor that sets OkText and CancelText; every other overload leaves them
        /// null.
        /// </summary>
        public MessageResponse(
            NavigationMessageType navigationMessageType,
            string messageBoxTitle,
            string messageBoxMessage,
            Action okAction,
            Action cancelAction,
            string okText,
            string cancelText)
        {
            NavigationMessageType = navigationMessageType;
            MessageBoxTitle = messageBoxTitle;
            MessageBoxMessage = messageBoxMessage;
            OkAction = okAction;
            CancelAction = cancelAction;
            OkText = okText;
            CancelText = cancelText;
        }
        /// <summary>
        /// A message box with no callbacks: OkAction and CancelAction stay null unless they are
        /// assigned later.
        /// </summary>
        public MessageResponse(
            NavigationMessageType navigationMessageType,
            string messageBoxTitle,
            string messageBoxMessage)
        {
            NavigationMessageType = navigationMessageType;
            MessageBoxTitle = messageBoxTitle;
            MessageBoxMessage = messageBoxMessage;
        }
        public MessageResponse(
            NavigationMessageType navigationMessageType,
            string messageBoxTitle,
            string messageBoxMessage,
            NotificationType notificationType)
        {
            NavigationMessageType = navigationMessageType;
            MessageBoxTitle = messageBoxTitle;
            MessageBoxMessage = messageBoxMessage;
            NotificationType = notificationType;
        }
        /// <summary>
        /// Action messages get empty, not null, title and text, so readers can use them without
        /// null checks; NavigationMessageType keeps its default.
        /// </summary>
        public MessageResponse(ActionMessageType actionMessageType)
        {
            ActionMessageType = actionMessageType;
            MessageBoxTitle = string.Empty;
            MessageBoxMessage = string.Empty;
        }
        /// <summary>
        /// AssociatedType lets the receiver know which type the action is meant for.
        /// </summary>
        public MessageResponse(ActionMessageType actionMessageType, Type associatedType)
        {
            ActionMessageType = actionMessageType;
            MessageBoxTitle = string.Empty;
            MessageBoxMessage = string.Empty;
            AssociatedType = associatedType;
        }
        public MessageResponse(NavigationMessageType navigationMessageType)
        {
            NavigationMessageType = navigationMessageType;
            MessageBoxTitle = string.Empty;
            MessageBoxMessage = string.Empty;
        }
        /// <summary>
        /// Also passes an object for the target view to bind to.
        /// </summary>
        public MessageResponse(NavigationMessageType navigationMessageType, object bindingContext)
        {
            NavigationMessageType = navigationMessageType;
            MessageBoxTitle = string.Empty;
            MessageBoxMessage = string.Empty;
            BindingContext = bindingContext;
        }
        public NavigationMessageType NavigationMessageType { get; private set; }
        public ActionMessageType ActionMessageType { get; private set; }
        public string MessageBoxMessage { get; private set; }
        public string MessageBoxTitle { get; private set; }
        /// <summary>
        /// These setters are public, so a sender can attach callbacks after building the response.
        /// </summary>
        public Action OkAction { get; set; }
        public Action CancelAction { get; set; }
        /// <summary>
        /// Stays 0 unless the sender sets it.
        /// </summary>
        public int NumberOfBackNavigations { get; set; }
        public Type AssociatedType { get; set; }
        /// <summary>
        /// The first and second actions and their labels are never set by a constructor; only
        /// direct assignment fills them.
        /// </summary>
        public Action FirstAction { get; set; }
        public Action SecondAction { get; set; }
        public string FirstActionText { get; set; }
        public string SecondActionText { get; set; }
        public string CancelActionText { get; set; }
        public string OkText { get; private set; }
        public string CancelText { get; private set; }
        public object BindingContext { get; set; }
        public NotificationType NotificationType { get; private set; }
    }
}
