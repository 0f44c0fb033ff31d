/*
 * Presents one SmartDoc for binding and writes each user change straight back to the model. The
 * Presented, Confirmed, PreviouslyConfirmed and Notes setters act only when the value differs;
 * where relevant they stamp a time, then call ModelService.Update and raise change notices.
 * Opening a document marks it presented, and the confirm and done commands refuse a document that
 * is not presented. When SmartDocsViewModel builds it, every Confirmed change calls back into that
 * list, which may rebuild itself; the second constructor leaves that link null, so the callback is
 * skipped. Up, Down, Done and BeginningEnd only raise events or run DoneAction, leaving movement
 * between documents to subscribers.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using static Quavilix.Sorbet.ViewModel.Images;
using System;
using System.Windows.Input;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;

namespace Quavilix.Sorbet.ViewModel {
    public class SmartDocViewModel : ExtendedViewModelBase, IFakeable, IOpenCommander, IConfirmCommander, IItemTappedCommander, IViewTitleProvider, IUpCommander, IDownCommander, IBeginningEndCommander {
        private readonly SmartDoc _smartDoc;
        private readonly SmartDocsViewModel _smartDocsViewModel;
        /// <summary>
        /// Receives IsBusy = true before the delayed PDF navigation. In the first constructor it
        /// points at the parent list; in the second it may be null, which is why ExecuteOpen checks
        /// it before use.
        /// </summary>
        public readonly IBusyHandler BusyHandler;

        /// <summary>
        /// Used when the document belongs to a SmartDocsViewModel. That list also serves as the
        /// busy handler and receives PerformPostConfirmedAction after every Confirmed change.
        /// </summary>
        public SmartDocViewModel(SmartDoc smartDoc, SmartDocsViewModel smartDocsViewModel, IAggregateService aggregateService) : base(aggregateService) {
            _smartDoc = smartDoc;
            _smartDocsViewModel = smartDocsViewModel;
            BusyHandler = smartDocsViewModel;
        }

        /// <summary>
        /// Standalone form with no parent list, so Confirmed changes do not trigger a list rebuild.
        /// </summary>
        public SmartDocViewModel(SmartDoc smartDoc, IBusyHandler busyHandler, IAggregateService aggregateService) : base(aggregateService) {
            _smartDoc = smartDoc;
            BusyHandler = busyHandler;
        }

        public Guid XmlId => _smartDoc.XmlId;

        public string Name => _smartDoc.Name;

        public string Description => _smartDoc.Description;

        public string DocLink => _smartDoc.DocLink;

        public bool Mandatory => _smartDoc.Mandatory;

        public bool PreviouslyPresented => _smartDoc.PreviouslyPresented;

        /// <summary>
        /// Saved only on a real change, so assigning the same value again costs no model update.
        /// SmartDocsViewModel sets this after a successful read report, and from then on
        /// CanExecuteConfirm is false.
        /// </summary>
        public bool PreviouslyConfirmed {
            get { return _smartDoc.PreviouslyConfirmed; }
            set {
                if (value != _smartDoc.PreviouslyConfirmed) {
                    _smartDoc.PreviouslyConfirmed = value;
                    ModelService.Update(_smartDoc);
                }
            }
        }

        public string FileType => _smartDoc.FileType;

        /// <summary>
        /// Set on placeholder entries created by SmartDocsViewModel. ExecuteOpen does nothing for
        /// them, and the read report excludes them.
        /// </summary>
        public bool IsFake { get; set; }

        public string Notes {
            get { return _smartDoc.Notes; }
            // Each distinct assignment is written through to the model at once. There is no
            // batching or deferred save.
            set {
                if (value != _smartDoc.Notes) {
                    _smartDoc.Notes = value;
                    ModelService.Update(_smartDoc);
                }
            }
        }

        public string NotesPlaceholder => TermValue.NotesPlaceholder;

        public bool Presented {
            get {
                return _smartDoc.Presented;
            }
            // Setting true stamps the current local time, and setting false resets the stamp to
            // DateTime.MinValue. After saving, only BackgroundColour is announced, because the
            // colour depends on this flag.
            set {
                if (value != _smartDoc.Presented) {
                    _smartDoc.Presented = value;
                    _smartDoc.PresentedDateTime = value ? DateTime.Now : DateTime.MinValue;
                    ModelService.Update(_smartDoc);
                    RaisePropertyChanged(() => BackgroundColour);
                }
            }
        }

        public DateTime PresentedDateTime => _smartDoc.PresentedDateTime;

        public bool Confirmed {
            get {
                return _smartDoc.Confirmed;
            }
            // Stamps the time the same way as Presented. It then notifies the confirm image and
            // ShowNotes, which both read Confirmed, and lets the parent list react last, after the
            // model is saved. On iOS that callback discards and rebuilds the whole list.
            set {
                if (value != _smartDoc.Confirmed) {
                    _smartDoc.Confirmed = value;
                    _smartDoc.ConfirmedDateTime = value ? DateTime.Now : DateTime.MinValue;
                    ModelService.Update(_smartDoc);
                    RaisePropertyChanged("Confirmed");
                    RaisePropertyChanged(() => ConfirmCommandImage);
                    RaisePropertyChanged(() => ShowNotes);
                    _smartDocsViewModel?.PerformPostConfirmedAction();
                }
            }
        }

        public DateTime ConfirmedDateTime => _smartDoc.ConfirmedDateTime;

        public ICommand PerformOpen => CreateCommand(ExecuteOpen, () => CanExecuteOpen);

        public bool CanExecuteOpen => true;

        /// <summary>
        /// Fake entries are ignored, and an offline device gets an alert instead. On Windows Phone
        /// and iOS a PDF is shown inside the app: busy is raised, and navigation to the SmartDoc
        /// view follows after one second. Every other case hands DocLink to the device to open. The
        /// document is marked presented right after dispatching, before the delayed navigation has
        /// run. Failures, such as a null FileType or a DocLink that is not a valid absolute URI,
        /// are caught and passed to ProcessException.
        /// </summary>
        public void ExecuteOpen() {
            try {
                if (!IsFake) {
                    if (ClientDevice.IsConnected) {
                        // Case-insensitive match, so a FileType of "pdf" or "Pdf" also takes this
                        // branch.
                        if (FileType.ToUpper() == "PDF") {
                            switch (ClientDevice.OS) {
                                case OS.WindowsPhone:
                                case OS.iOS: {
                                    if (BusyHandler != null) BusyHandler.IsBusy = true;
                                    DelayedActionService.ProcessDelayedAction(TimeSpan.FromSeconds(1), () => {
                                        SendNavigationMessage(NavigationMessageType.SmartDoc, this);
                                    });
                                    break;
                                }
                                default: {
                                    ClientDevice.OpenUri(new Uri(DocLink));
                                    break;
                                }
                            }
                        } else {
                            ClientDevice.OpenUri(new Uri(DocLink));
                        }
                        Presented = true;
                    } else {
                        SendAlertMessage(NavigationMessageType.SmartDoc, TermValue.NetworkConnectionErrorTitle, TermValue.NetworkConnectionErrorMessage);
                    }
                }
            } catch (Exception ex) {
                ProcessException(ex, NavigationMessageType.SmartDocs);
            }
        }

        public ICommand PerformConfirm => CreateCommand(ExecuteConfirm, () => CanExecuteConfirm);

        /// <summary>
        /// Once the document has been marked previously confirmed, the confirm toggle is disabled.
        /// </summary>
        public bool CanExecuteConfirm => !PreviouslyConfirmed;

        /// <summary>
        /// Not presented: warn and change nothing. Presented and confirmed: unconfirm without a
        /// prompt. Presented and unconfirmed: ask first, and only the OK callback sets Confirmed;
        /// the cancel callback does nothing.
        /// </summary>
        public void ExecuteConfirm() {
            if (Presented) {
                if (Confirmed) {
                    Confirmed = false;
                } else {
                    SendAlertMessage(SmartDocConfirmTitle, SmartDocConfirmMessage, () => {
                        Confirmed = true;
                    }, () => {

                    });
                }
            } else {
                SendAlertMessage(NavigationMessageType.SmartDocs, InvalidSmartDocConfirmTitle, InvalidSmartDocConfirmMessage);
            }
        }

        public string ConfirmCommandText => TermValue.ConfirmCommandText;

        /// <summary>
        /// Fills CommandImage.Mask with a state word. The word is "true" when confirmed, since the
        /// ToString branch only runs when Confirmed is true; otherwise it is "mandatory" or
        /// "notset" depending on the Mandatory flag. For example, an optional unconfirmed document
        /// yields Mask formatted with "notset".
        /// </summary>
        public string ConfirmCommandImage {
            get {
                if (_smartDoc.Mandatory) {
                    return string.Format(CommandImage.Mask, Confirmed ? Confirmed.ToString().ToLower() : "mandatory");
                } else {
                    return string.Format(CommandImage.Mask, Confirmed ? Confirmed.ToString().ToLower() : "notset");
                }
            }
        }

        public string BackgroundColour {
            get {
                if (Presented) {
                    return TermValue.PresentedBackgroundColour;
                } else {
                    return TermValue.NotPresentedBackgroundColour;
                }
            }
        }

        public string InvalidSmartDocConfirmTitle => TermValue.InvalidSmartDocConfirmTitle;

        public string InvalidSmartDocConfirmMessage => TermValue.InvalidSmartDocConfirmMessage;

        public string SmartDocConfirmTitle => TermValue.SmartDocConfirmTitle;

        public string SmartDocConfirmMessage => TermValue.SmartDocConfirmMessage;

        /// <summary>
        /// True only for a document confirmed in this session and not yet marked previously
        /// confirmed. That is the window in which its Notes still reach the next read report.
        /// </summary>
        public bool ShowNotes {
            get {
                return !PreviouslyConfirmed && Confirmed;
            }
        }

        public ICommand PerformItemTapped => CreateCommand<object>(ExecuteItemTapped, (item) => CanExecuteItemTapped);

        public bool CanExecuteItemTapped => true;

        public void ExecuteItemTapped(object item) {

        }

        public string ViewTitle => TermValue.SmartDocViewTitle;

        public string SmartDocTitle => Name;

        public ICommand PerformUp => CreateCommand(ExecuteUp, () => CanExecuteUp);

        private bool _canExecuteUp;
        public bool CanExecuteUp {
            get { return _canExecuteUp; }
            // Raising PerformUp makes the view fetch a freshly created command whose CanExecute
            // reflects the new value. Down, Done and BeginningEnd follow the same pattern.
            set {
                _canExecuteUp = value;
                RaisePropertyChanged(() => PerformUp);
            }
        }

        /// <summary>
        /// Only raises UpActivated; the subscriber decides which document becomes current.
        /// </summary>
        public void ExecuteUp() {
            UpActivated?.Invoke();
        }

        public string UpCommandText => TermValue.UpCommandText;

        public string UpCommandImage { get { return CanExecuteUp ? CommandImage.Up : CommandImage.UpDisabled; } }


        public ICommand PerformDown => CreateCommand(ExecuteDown, () => CanExecuteDown);

        private bool _canExecuteDown;
        public bool CanExecuteDown {
            get { return _canExecuteDown; }
            set {
                _canExecuteDown = value;
                RaisePropertyChanged(() => PerformDown);
            }
        }

        public void ExecuteDown() {
            DownActivated?.Invoke();
        }

        public string DownCommandText => TermValue.DownCommandText;

        public string DownCommandImage { get { return CanExecuteDown ? CommandImage.Down : CommandImage.DownDisabled; } }

        /// <summary>
        /// Optional callback that ExecuteDone runs once the document is confirmed.
        /// </summary>
        public Action DoneAction { get; set; }

        public ICommand PerformDone => CreateCommand(ExecuteDone, () => CanExecuteDone);

        private bool _canExecuteDone;
        public bool CanExecuteDone {
            get { return _canExecuteDone; }
            set {
                _canExecuteDone = value;
                RaisePropertyChanged(() => PerformDone);
            }
        }

        /// <summary>
        /// Applies the same presented and confirmed checks as ExecuteConfirm, but also leaves the
        /// view. When the document is already confirmed, DoneAction runs before the GoBack message.
        /// When confirmation is given in the prompt, Confirmed is set first, which saves it and
        /// notifies the parent; GoBack is sent next, and DoneAction runs last.
        /// </summary>
        public void ExecuteDone() {
            if (Presented) {
                if (Confirmed) {
                    DoneAction?.Invoke();
                    SendNavigationMessage(NavigationMessageType.GoBack);
                } else {
                    SendAlertMessage(SmartDocConfirmTitle, SmartDocConfirmMessage, () => {
                        Confirmed = true;
                        SendNavigationMessage(NavigationMessageType.GoBack);
                        DoneAction?.Invoke();
                    }, () => {

                    });
                }
            } else {
                SendAlertMessage(NavigationMessageType.SmartDocs, InvalidSmartDocConfirmTitle, InvalidSmartDocConfirmMessage);
            }
        }

        public string DoneCommandText => TermValue.DoneCommandText;

        public string DoneCommandImage { get { return CanExecuteDone ? CommandImage.Done : CommandImage.DoneDisabled; } }


        public ICommand PerformBeginningEnd => CreateCommand(ExecuteBeginningEnd, () => CanExecuteBeginningEnd);

        private bool _canExecuteBeginningEnd;
        public bool CanExecuteBeginningEnd {
            get { return _canExecuteBeginningEnd; }
            set {
                _canExecuteBeginningEnd = value;
                RaisePropertyChanged(() => PerformBeginningEnd);
            }
        }

        public event Action UpActivated;
        public event Action DownActivated;
        public event Action BeginningEndActivated;
        /// <summary>
        /// Starts at the beginning, so the first tap offers the End action.
        /// </summary>
        public bool AtBeginning { get; set; } = true;

        /// <summary>
        /// Raises the event before flipping AtBeginning, so handlers still see the old position.
        /// The three notifications then refresh the command, the text and the image.
        /// </summary>
        public void ExecuteBeginningEnd() {
            BeginningEndActivated?.Invoke();
            AtBeginning = !AtBeginning;
            RaisePropertyChanged(() => PerformBeginningEnd);
            RaisePropertyChanged(() => BeginningEndCommandText);
            RaisePropertyChanged(() => BeginningEndCommandImage);
        }

        /// <summary>
        /// Names the opposite end: at the beginning it shows the End text.
        /// </summary>
        public string BeginningEndCommandText => AtBeginning ? TermValue.EndCommandText : TermValue.BeginningCommandText;

        public string BeginningEndCommandImage {
            get {
                // When disabled it always shows EndDisabled, whatever the position. When enabled
                // it shows End at the beginning and Beginning otherwise.
                return CanExecuteBeginningEnd ? AtBeginning ? CommandImage.End : CommandImage.Beginning : CommandImage.EndDisabled;
            }
        }
    }
}
