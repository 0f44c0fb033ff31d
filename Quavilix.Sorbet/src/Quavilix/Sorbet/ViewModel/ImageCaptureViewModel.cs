/*
 * Backs a camera screen that logs a user on and shows, as coloured and spoken status text, how the
 * logon or face capture went. ExecuteLogon plays a sound and waits 250 ms. It then copies the
 * credentials from Logon into the shared LogonViewModel, installs one-shot callbacks on it, and
 * starts its logon. When the logon reports back, Message and BackgroundColor show the outcome, and
 * SetReadyMessage later restores the ready prompt and calls ReadyAction. The view supplies
 * SwitchCameraAction, ReadyAction and StopCameraAction, and HandleBack detaches every callback
 * when the screen is left.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Each Action field is a hook the view assigns. Every call site checks it for null first, so
    /// an unassigned hook does nothing.
    /// </summary>
    public class ImageCaptureViewModel : ExtendedViewModelBase, ISwitchCameraCommander, IViewTitleProvider, ILogonCommander, IBackHandler
    {
        #region fields
        /// <summary>
        /// This instance is shared, and this class writes its PostPerform callbacks. They must be
        /// cleared again, as the callbacks themselves and HandleBack do, or later logons would
        /// reach back into this view model.
        /// </summary>
        public readonly LogonViewModel LogonViewModel;
        public Action SwitchCameraAction;
        public Action ReadyAction;
        public Action StopCameraAction;
        private string _message;
        private string _backgroundColor;
        #endregion

        #region constructors
        public ImageCaptureViewModel(IAggregateService aggregateService, LogonViewModel logonViewModel)
            : base(aggregateService)
        {
            LogonViewModel = logonViewModel;
        }
        #endregion

        #region ISwitchCameraCommander Members
        /// <summary>
        /// A new command is built on each read of this property. It can always execute.
        /// </summary>
        public ICommand PerformSwitchCamera { get { return CreateCommand(ExecuteSwitchCamera, () => CanExecuteSwitchCamera); } }
        public bool CanExecuteSwitchCamera { get { return true; } }
        public void ExecuteSwitchCamera() { if (SwitchCameraAction != null) SwitchCameraAction(); }
        public string SwitchCameraCommandText { get { return TermValue.SwitchCameraCommandText; } }
        public string SwitchCameraCommandImage { get { return Images.CommandImage.SwitchCamera; } }
        #endregion

        #region IViewTitleProvider Members
        public string ViewTitle { get { return TermValue.ImageCaptureViewTitle; } }
        public string ImageCaptureTitle { get { return TermValue.ImageCaptureTitle; } }
        #endregion

        #region ILogonCommander Members
        public ICommand PerformLogon { get { return CreateCommand(ExecuteLogon, () => CanExecuteLogon); } }
        public bool CanExecuteLogon { get { return true; } }
        public void ExecuteLogon() 
        {
            // The sound plays at once. Everything in the lambda below runs only after the 250 ms
            // delay.
            SoundFeedbackService.PlaySoundNotification(NotificationType.Success);

            DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(250), () =>
            {
                if (LogonViewModel != null)
                {
                    // Logon is read when the delay fires, not when the command is invoked, and it
                    // must be non-null by then. The null check above covers only LogonViewModel.
                    LogonViewModel.AccountKey = Logon.AccountKey;
                    LogonViewModel.Username = Logon.Username;
                    LogonViewModel.Password = Logon.Password;

                    // The callback clears itself before doing anything else, so it handles a
                    // single logon result.
                    LogonViewModel.PostPerformMessageAction = (ProceedToMessageInfo proceedToMessageInfo, Action action) =>
                    {
                        LogonViewModel.PostPerformMessageAction = null;
                        Message = proceedToMessageInfo.Message;

                        // Only ProceedToMessageStatus.Failure gets the failed colour. Every other
                        // status gets the successful colour.
                        if (proceedToMessageInfo.Status == ProceedToMessageStatus.Failure)
                        {
                            BackgroundColor = TermValue.FailedLogonColor;
                        }
                        else
                        {
                            BackgroundColor = TermValue.SuccessfulLogonColor;
                        }

                        // The action supplied by LogonViewModel runs after the outcome is shown.
                        // It is invoked without a null check.
                        action();

                        // With the default delay, the ready prompt replaces the outcome message 10
                        // seconds later, and then ReadyAction runs.
                        SetReadyMessage(true);
                    };

                    // Both success callbacks stop the camera once and then detach themselves.
                    LogonViewModel.PostPerformSuccessfulLogonAction = () =>
                        {
                            LogonViewModel.PostPerformSuccessfulLogonAction = null;

                            if (StopCameraAction != null)
                            {
                                StopCameraAction();
                            }
                        };

                    LogonViewModel.PostPerformSuccessfulHomeAction = () =>
                        {
                            LogonViewModel.PostPerformSuccessfulHomeAction = null;

                            if (StopCameraAction != null)
                            {
                                StopCameraAction();
                            }
                        };

                    // The callbacks are assigned before this call so that any of them
                    // LogonViewModel raises during the logon is already in place.
                    LogonViewModel.ExecuteLogon();
                }
            });
        }

        #region SetReadyMessage
        /// <summary>
        /// The delay is a nullable parameter because a TimeSpan cannot be a compile-time default
        /// value. A null delay means 10 seconds.
        /// </summary>
        private void SetReadyMessage(bool invokeReadyAction, TimeSpan? delay = null)
        {
            if(delay == null) delay = TimeSpan.FromSeconds(10);

            DelayedActionService.ProcessDelayedAction(delay.Value, () =>
            {
                Message = TermValue.FaceReadyMessage;
                BackgroundColor = TermValue.FaceReadyColor;

                // ReadyAction is read when the timer fires. If HandleBack has cleared it before
                // then, the prompt still appears but no action runs.
                if (invokeReadyAction && ReadyAction != null)
                {
                    ReadyAction();
                }
            });
        }
        #endregion
        public string LogonCommandText { get { return TermValue.LogonCommandText; } }
        public string LogonCommandImage { get { return Images.CommandImage.Logon; } }
        /// <summary>
        /// Credentials source for ExecuteLogon. It is not checked for null there.
        /// </summary>
        public Logon Logon { get; set; }
        #endregion

        #region Message
        public string Message 
        {
            get { return _message; }

            set
            {
                // Assigning the same text again neither raises PropertyChanged nor speaks it
                // again. For example, two failures in a row are announced once.
                if (_message != value)
                {
                    _message = value;
                    RaisePropertyChanged("Message");
                    TextToSpeechService.Speak(_message);
                }  
            }
        }
        #endregion

        #region LiveCamHelperMode
        /// <summary>
        /// A plain auto-property that raises no change notification.
        /// </summary>
        public LiveCamHelperMode LiveCamHelperMode { get; set; }
        #endregion

        #region SendFaceRegisteredMessage
        public void SendFaceRegisteredMessage()
        {
            Message = TermValue.FaceRegisteredMessage;
            BackgroundColor = TermValue.FaceRegisteredColor;

            // Two seconds after the registered message appears, the view model asks to navigate
            // back.
            DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(2), () =>
            {
                SendNavigationMessage(NavigationMessageType.GoBack);
            });
        }
        #endregion

        #region SendFaceDetectionFailureMessage
        public void SendFaceDetectionFailureMessage()
        {
            Message = TermValue.FaceDetectionFailureMessage;
            BackgroundColor = TermValue.FaceDetectionFailureColor;
            // The failure text stays for 10 seconds, then the ready prompt returns without calling
            // ReadyAction.
            SetReadyMessage(false);
        }
        #endregion

        #region BackgroundColor
        public string BackgroundColor
        {
            get { return _backgroundColor; }

            set
            {
                // Change notification fires only when the colour string actually differs.
                if (_backgroundColor != value)
                {
                    _backgroundColor = value;
                    RaisePropertyChanged("BackgroundColor");
                }
            }
        }
        #endregion

        #region HandleBack
        /// <summary>
        /// Stops the camera first, then detaches all three LogonViewModel callbacks so that a logon
        /// still in progress cannot update this screen. ReadyAction is cleared so that a pending
        /// ready timer only resets the text.
        /// </summary>
        public void HandleBack()
        {
            if (StopCameraAction != null)
            {
                StopCameraAction();
            }

            if (LogonViewModel != null)
            {
                LogonViewModel.PostPerformMessageAction = null;
                LogonViewModel.PostPerformSuccessfulHomeAction = null;
                LogonViewModel.PostPerformSuccessfulLogonAction = null;
            }

            ReadyAction = null;
        }
        #endregion
    }
}
