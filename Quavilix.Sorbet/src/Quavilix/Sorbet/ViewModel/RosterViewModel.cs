/*
 * Wraps one Roster model object for display and for the actions a user takes on it. It shows
 * location, time and status text, cycles the pending Request with a toggle command, posts that
 * request to the web service, opens SmartDocs, launches navigation and uploads tasking responses.
 * Most properties read straight through to _roster, so they reflect whichever object that field
 * holds; SpecificDownload can replace it with a freshly downloaded roster that has the same XmlId.
 * The usual sequence is ExecuteToggleState to choose a Request, then ExecuteDone to post it, after
 * which a download refreshes the roster and messages ask RostersViewModel and HomeViewModel to
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using static Quavilix.Sorbet.ViewModel.Images;

namespace Quavilix.Sorbet.ViewModel
{
    public class RosterViewModel : ExtendedViewModelBase,
        IDoneCommander, IViewTitleProvider, IDriveCommander, IEquatable<RosterViewModel>, ISmartDocsCommander,
         IRosterTappedCommander, IUploader, IDisplayNotesCommander
    {
        #region Fields (5) 

        /// <summary>
        /// Not readonly because SpecificDownload swaps in the downloaded roster whose XmlId
        /// matches; every pass-through property then reads the new object.
        /// </summary>
        private Roster _roster;
        /// <summary>
        /// Used only to start request tasking for a roster, through PerformRequestTasking.
        /// </summary>
        private readonly LogonViewModel _logonViewModel;
        /// <summary>
        /// When set, the location, time and status texts return empty, the toggle cannot execute
        /// and a tap does nothing.
        /// </summary>
        private bool _isFake;
        private bool _smartDocsReviewed;
        /// <summary>
        /// Backing field for IsUploading, which only raises a change when the value really changes.
        /// </summary>
        private bool _isUploading;

        #endregion Fields 

        #region Events (1)

        /// <summary>
        /// Raised with this instance at the end of each ExecuteToggleState, after Request has been
        /// cycled and the image change has been raised.
        /// </summary>
        public event Action<RosterViewModel> StateChanged;

        #endregion Events

        #region Constructors (1) 

        /// <summary>
        /// Keeps the given roster and logon view model and passes the aggregate service to the base
        /// class; nothing is loaded here.
        /// </summary>
        public RosterViewModel(Roster roster, LogonViewModel logonViewModel, IAggregateService aggregateService)
            : base(aggregateService)
        {

            _roster = roster;
            _logonViewModel = logonViewModel;
        }

        #endregion Constructors 

        #region Properties (60) 

        public Roster Roster
        {
            get { return _roster; }
        }

        /// <summary>
        /// Reads only the first location's coordinate. It returns 0 when there is no roster, no
        /// location or no coordinate, so that case looks the same as a real latitude of zero.
        /// </summary>
        public double Latitude
        {
            get
            {
                if (_roster?.Locations?.Count > 0 && _roster.Locations[0].Coordinate != null)
                {
                    return _roster.Locations[0].Coordinate.Lat;
                }
                return 0;
            }
        }

        /// <summary>
        /// Follows the same rule as Latitude but reads Long.
        /// </summary>
        public double Longitude
        {
            get
            {
                if (_roster?.Locations?.Count > 0 && _roster.Locations[0].Coordinate != null)
                {
                    return _roster.Locations[0].Coordinate.Long;
                }
                return 0;
            }
        }

        public Guid XmlId
        {
            get { return _roster.XmlId; }
        }

        public RosterStatus Status
        {
            get { return _roster.Status; }
        }

        public RosterType Type
        {
            get { return _roster.Type; }
        }

        public Request Request
        {
            get { return _roster.Request; }
        }

        /// <summary>
        /// Empty for a fake roster or for one with no locations; otherwise the first location's
        /// Name, which may itself be null.
        /// </summary>
        public string LocationName
        {
            get
            {
                if (IsFake)
                {
                    return string.Empty;
                }

                // The lifted comparison is false when Locations is null, so negating it treats a
                // null list and an empty list the same way.
                if (!(_roster?.Locations?.Count > 0))
                {
                    return string.Empty;
                }
                return _roster.Locations[0].Name;
            }
        }

        public string LocationTown
        {
            get
            {
                if (IsFake)
                {
                    return string.Empty;
                }

                // Returns empty when the first location has no Address object, rather than failing
                // on the dereference.
                if (_roster?.Locations?.Count > 0 && _roster.Locations[0].Address != null)
                {
                    return _roster.Locations[0].Address.Town;
                }
                return string.Empty;
            }
        }

        public string LocationPostcode
        {
            get
            {
                // Unlike LocationName and LocationTown, this does not check IsFake.
                if (_roster?.Locations?.Count > 0 && _roster.Locations[0].Address != null)
                {
                    return _roster.Locations[0].Address.Postcode;
                }
                return string.Empty;
            }
        }

        public string LocationForDisplay
        {
            get
            {
                // Each null check is short-circuited in order, so the index and Address reads only
                // run when the earlier parts exist.
                if (_roster == null || _roster.Locations == null || _roster.Locations.Count == 0 || _roster.Locations[0].Address == null)
                {
                    return string.Empty;
                }

                var lines = new List<string>()
                {
                    _roster.Locations[0].Address.Line1,
                    _roster.Locations[0].Address.Line2,
                    _roster.Locations[0].Address.Town,
                    _roster.Locations[0].Address.Postcode
                };

                // Null or empty parts are skipped before joining. For example, Line1 "A", Line2
                // "", Town "B" and Postcode "C" give "A, B, C".
                return string.Join(", ", lines.Where(element => !string.IsNullOrEmpty(element)));
            }
        }

        public string LocationSin
        {
            get
            {
                // Leaves the list index unreached when there is no roster or no location, so it
                // cannot fail there.
                if (_roster == null || _roster.Locations == null || _roster.Locations.Count == 0)
                {
                    return string.Empty;
                }

                if (ClientDevice.OS == OS.iOS)
                {
                    // On iOS a CRLF is inserted after every full group of four characters. For
                    // example, "1234567890" becomes "1234\r\n5678\r\n90", and "12345678" ends with
                    // a trailing line break.
                    return Regex.Replace(_roster.Locations[0].LocationSin.ToString(), ".{4}", "$0\r\n");
                }
                else
                {
                    return _roster.Locations[0].LocationSin.ToString();
                }
            }
        }

        public string RosterTypeImage
        {
            get
            {
                // IVR and Mobile rosters pass the current RosterTypeImageBackgroundColour, so the
                // icon reflects due or late state; any other type gets the mobile icon with a null
                // colour. That colour depends on DateTime.Now, and nothing here re-raises this
                // property over time; RaiseRosterTypeImagePropertyChanged does that on request.
                switch (_roster.Type)
                {
                    case RosterType.IVR:
                        return Icon.RosterType.IVRWindow(this.RosterTypeImageBackgroundColour);
                    case RosterType.Mobile:
                        return Icon.RosterType.MobileWindow(this.RosterTypeImageBackgroundColour);
                    default:
                        return Icon.RosterType.MobileWindow(null);
                }
            }
        }

        /// <summary>
        /// Same value as From; it supplies the day part of DateTimeDurationText.
        /// </summary>
        public DateTime Date
        {
            get { return _roster.From; }
        }

        public DateTime To
        {
            get { return _roster.To; }
        }

        public DateTime From
        {
            get { return _roster.From; }
        }

        public TimeSpan Duration
        {
            // To minus From; the result is negative if To is earlier than From.
            get { return To.Subtract(From); }
        }

        public string DateTimeDurationText
        {
            get
            {
                if (IsFake)
                {
                    return string.Empty;
                }
                // For example, From 14/03 08:00 to 16:30 gives "14/03 08:00-16:30 (08:30)". The
                // "/" and ":" in the date and time formats follow the current culture's
                // separators. The hh format shows only the hours component, so a span of a day or
                // more loses its days.
                return string.Format("{0} {1}-{2} ({3})", string.Format("{0:dd/MM}", Date), string.Format("{0:HH:mm}", From),
                                                   string.Format("{0:HH:mm}", To), Duration.ToString(@"hh\:mm"));
            }
        }

        public string FromText
        {
            get { return _roster.From.ToString("HH:mm"); }
        }

        public string ToText
        {
            get { return _roster.To.ToString("HH:mm"); }
        }

        public string NoteTitle
        {
            get { return _roster.NoteTitle; }
        }

        public string NoteDetail
        {
            get { return _roster.NoteDetail; }
        }

        public System.Windows.Input.ICommand PerformToggleState
        {
            get
            {
                // Calls CreateCommand on each read, pairing ExecuteToggleState with the
                // CanExecuteToggleState check.
                return CreateCommand(
                    () => ExecuteToggleState(),
                    () => CanExecuteToggleState);
            }
        }

        /// <summary>
        /// Consulted only for IVR rosters when post-confirmation changes are allowed; in every
        /// other case the getter computes the answer from status and ignores this field.
        /// </summary>
        private bool _canExecuteToggleState = true;

        public bool CanExecuteToggleState
        {
            // Rules in order: a fake roster gives false. An IVR roster with
            // AllowRosterStateChangePostConfirmation gives the stored flag. Otherwise, whether IVR
            // or not, Confirmed and Dropped give false and every other status gives true.
            get
            {
                if (IsFake)
                {
                    return false;
                }

                if (_roster.Type == RosterType.IVR)
                {
                    if (ModelService.Config.AllowRosterStateChangePostConfirmation)
                    {
                        return _canExecuteToggleState;
                    }
                    else
                    {
                        if (Roster.Status == RosterStatus.Confirmed || Roster.Status == RosterStatus.Dropped)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (Roster.Status == RosterStatus.Confirmed || Roster.Status == RosterStatus.Dropped)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            set
            {
                // Raises a change for both this flag and the command only on a real change, so
                // bindings re-query the command; the stored value may still be ignored by the
                // getter as described above.
                if (value != _canExecuteToggleState)
                {
                    _canExecuteToggleState = value;
                    RaisePropertyChanged("CanExecuteToggleState");
                    this.RaisePropertyChanged(() => PerformToggleState);
                }
            }
        }

        public bool AllowRosterStateChangePostConfirmation
        {
            // For IVR rosters this is the config flag; for other types it is true only while
            // Status is Scheduled. Fake rosters give false.
            get
            {
                if (IsFake)
                {
                    return false;
                }

                if (_roster.Type == RosterType.IVR)
                {
                    return ModelService.Config.AllowRosterStateChangePostConfirmation;
                }
                return Status == RosterStatus.Scheduled;
            }
        }

        public bool AllowRosterStateChangeViaButton
        {
            get { return ModelService.Config.AllowRosterStateChangeViaButton; }
        }

        public bool AllowRosterStateChangeViaCheckPoint
        {
            get { return ModelService.Config.AllowRosterStateChangeViaCheckPoint; }
        }

        /// <summary>
        /// Changes _roster.Request locally only; the change is sent to the server later by
        /// ExecuteDone. For any status other than Confirmed, InProgress and Scheduled, Request
        /// stays as it is, but the image change and StateChanged are still raised.
        /// </summary>
        public void ExecuteToggleState()
        {
            switch (_roster.Status)
            {
                case RosterStatus.Confirmed:
                    PerformToggleStateForConfirmedRoster();
                    break;
                case RosterStatus.InProgress:
                    PerformToggleStateForInProgressRoster();
                    break;
                case RosterStatus.Scheduled:
                    PerformToggleStateForScheduledRoster();
                    break;
            }

            // The image name is built from Request, so it is re-raised after the change.
            this.RaisePropertyChanged(() => ToggleStateCommandImage);

            if (StateChanged != null)
            {
                StateChanged(this);
            }
        }

        private void PerformToggleStateForScheduledRoster()
        {
            // Cycles None → Accept → Reject → None. With AllowRosterStateChangeAcceptOnly set,
            // Accept goes back to None, so the value alternates between None and Accept. Any other
            // Request value is left unchanged.
            switch (_roster.Request)
            {
                case Request.None:
                    _roster.Request = Request.Accept;
                    break;
                case Request.Accept:
                    if (ModelService.Config.AllowRosterStateChangeAcceptOnly)
                    {
                        _roster.Request = Request.None;
                    }
                    else
                    {
                        _roster.Request = Request.Reject;
                    }
                    break;
                case Request.Reject:
                    _roster.Request = Request.None;
                    break;
            }
        }

        private void PerformToggleStateForConfirmedRoster()
        {
            // Alternates between None and ShiftStart; any other Request value is left unchanged.
            switch (_roster.Request)
            {
                case Request.None:
                    _roster.Request = Request.ShiftStart;
                    break;
                case Request.ShiftStart:
                    _roster.Request = Request.None;
                    break;
            }
        }

        private void PerformToggleStateForInProgressRoster()
        {
            // Alternates between None and ShiftEnd; any other Request value is left unchanged.
            switch (_roster.Request)
            {
                case Request.None:
                    _roster.Request = Request.ShiftEnd;
                    break;
                case Request.ShiftEnd:
                    _roster.Request = Request.None;
                    break;
            }
        }

        public string ToggleStateCommandText
        {
            // The enum name of the current request, for example "ShiftStart".
            get { return _roster.Request.ToString(); }
        }

        public string ToggleStateCommandImage
        {
            get
            {
                // Confirmed and InProgress add a "confirmed" suffix. For example, Confirmed with
                // ShiftStart gives "commandimage_shiftstartconfirmed.png", while Scheduled with
                // Accept gives "commandimage_accept.png".
                switch (Status)
                {
                    case RosterStatus.Confirmed:
                    case RosterStatus.InProgress:
                        return string.Format("commandimage_{0}{1}.png", _roster.Request.ToString().ToLower(), "confirmed");
                    default:
                        return string.Format("commandimage_{0}.png", _roster.Request.ToString().ToLower());
                }
            }
        }

        public System.Windows.Input.ICommand PerformRosterTapped
        {
            get
            {
                return CreateCommand(
                    () => ExecuteRosterTapped(),
                    () => CanExecuteRosterTapped);
            }
        }

        public bool CanExecuteRosterTapped
        {
            // Always enabled; the fake case is handled inside ExecuteRosterTapped.
            get { return true; }
        }

        /// <summary>
        /// With check calls enabled and the roster InProgress, a tap records the roster as selected
        /// and starts request tasking under the busy indicator instead of opening the roster page.
        /// In every other non-fake case it sets itself as ViewModelLocator.Current.RosterViewModel
        /// before sending the Roster navigation message.
        /// </summary>
        public async void ExecuteRosterTapped()
        {
            if (IsFake)
            {
                return;
            }

            if (ConfigurationService.MySmartTaskCheckCalls)
            {
                if (Status == RosterStatus.InProgress)
                {
                    using (new IsBusyWrapper(this))
                    {
                        // Set before the await, so the selected roster is already recorded while
                        // tasking runs.
                        ConfigurationService.SelectedRosterXmlId = Roster.XmlId;

                        await PerformRequestTasking(Roster.XmlId);
                    }
                }
                else
                {
                    ViewModelLocator.Current.RosterViewModel = this;
                    SendNavigationMessage(NavigationMessageType.Roster);
                }
            }
            else
            {
                ViewModelLocator.Current.RosterViewModel = this;
                SendNavigationMessage(NavigationMessageType.Roster);
            }
        }

        public System.Windows.Input.ICommand PerformDone
        {
            get
            {
                return CreateCommand(
                    () => ExecuteDone(),
                    () => CanExecuteDone);
            }
        }

        /// <summary>
        /// Cleared and restored by ExecuteDone to stop a second post while one is in flight.
        /// </summary>
        private bool _canExecuteDone = true;

        public bool CanExecuteDone
        {
            get { return _canExecuteDone; }
            // Raises the change on every set, even if the value is the same, and also raises
            // PerformDone so bindings re-query the command.
            set
            {
                _canExecuteDone = value;
                RaisePropertyChanged("CanExecuteDone");
                this.RaisePropertyChanged(() => PerformDone);
            }
        }

        /// <summary>
        /// Guards against re-entry: CanExecuteDone is cleared before the post and restored in
        /// finally, so a call made while another is awaiting skips the if block and does nothing.
        /// </summary>
        public async void ExecuteDone()
        {
            using (new IsBusyWrapper(this))
            {
                try
                {
                    if (CanExecuteDone)
                    {
                        CanExecuteDone = false;

                        // The request carries the current Request's enum name, this roster's XmlId
                        // as a one-element list, and the provider's latitude, longitude and
                        // IsFixed flag, stamped with local time.
                        RosterStatusChangeRequest rosterStatusChangeRequest = new RosterStatusChangeRequest()
                        {
                            Request = Request.ToString(),
                            RosterXmlIds = new List<Guid>() { XmlId },
                            Gps = new Gps()
                            {
                                Coordinate = new Coordinate()
                                {
                                    Lat = GeoLocationProvider.Latitude,
                                    Long = GeoLocationProvider.Longitude
                                },
                                Time = DateTime.Now,
                                IsFixed = GeoLocationProvider.IsFixed
                            }

                        };
                        var result = await WebService.PostRosterStatusChangeRequest(ModelService.Logon, rosterStatusChangeRequest);

                        // Raises an alert for each error of each failed result before the rest of
                        // the processing runs.
                        ProcessResults(result, Request);

                        bool useNormalProcessing = true;

                        // Only a ShiftStart whose first result succeeds, with check calls enabled,
                        // leaves the normal path. In that case the roster is marked selected, a
                        // home change is flagged as pending, and request tasking starts in place
                        // of the download-and-go-back steps.
                        if (Request == Request.ShiftStart)
                        {
                            var rosterStatusChangeResult = result?.FirstOrDefault();

                            if (rosterStatusChangeResult != null && rosterStatusChangeResult.Success)
                            {
                                if (ConfigurationService.MySmartTaskCheckCalls)
                                {
                                    ConfigurationService.SelectedRosterXmlId = rosterStatusChangeResult.RosterXmlId;
                                    ConfigurationService.HomeChangePending = true;
                                    await PerformRequestTasking(rosterStatusChangeResult.RosterXmlId);
                                    useNormalProcessing = false;
                                }
                            }

                        }

                        // The normal path reloads this roster from the server, asks the roster
                        // list and home views to refresh, then navigates back.
                        if (useNormalProcessing)
                        {
                            await Download();
                            SendActionMessage<RostersViewModel>(ActionMessageType.Refresh);
                            SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);

                            SendNavigationMessage(NavigationMessageType.GoBack);
                        }
                    }
                }
                catch (JsonSerializationException jse)
                {
                    jse.Tag("ExecuteDone");
                    SendAlertMessage(NavigationMessageType.Rosters, TermValue.RosterErrorTitle, TermValue.RosterErrorMessage, NotificationType.NotSet);
                }
                catch (Exception e)
                {
                    e.Tag("ExecuteDone");
                    SendAlertMessage(NavigationMessageType.Rosters, TermValue.RosterNoConnectivityTitle, e.Message, NotificationType.NotSet);
                }
                finally
                {
                    // Runs after success, failure or an alert, so the command is enabled again
                    // either way.
                    CanExecuteDone = true;
                }
            }
        }

        public string DoneCommandText
        {
            get { return TermValue.DoneCommandText; }
        }

        public string DoneCommandImage
        {
            // Follows CanExecuteDone, which changes during a post.
            get { return CanExecuteDone ? Images.CommandImage.Done : Images.CommandImage.DoneDisabled; }
        }

        /// <summary>
        /// Stores the notification type, busy flag and Roster navigation target on the instance,
        /// then hands over to the shared Extensions.Download, passing SpecificDownload as the
        /// type-specific step.
        /// </summary>
        public override async Task<bool> Download(PushNotificationType pushNotificationType = PushNotificationType.NotSet, bool useIsBusy = true)
        {
            PushNotificationType = pushNotificationType;
            UseIsBusy = useIsBusy;
            NavigationMessageType = NavigationMessageType.Roster;
            return await Quavilix.Sorbet.ViewModel.Extensions.Download(this, SpecificDownload);
        }

        /// <summary>
        /// NotSet and RosterChange reload the whole roster list into ModelService and swap _roster
        /// to the entry with the same XmlId; if none matches, the old object stays.
        /// VideoCallRequest succeeds only when ProcessVideoCallRequest returns true. Any other type
        /// stays at Failure and returns false.
        /// </summary>
        protected override async Task<bool> SpecificDownload(PushNotificationType pushNotificationType)
        {
            bool result = false;
            DownloadResult downloadResult = DownloadResult.Failure;
            NavigationMessageType navigationMessageType = NavigationMessageType.NotSet;
            object bindingContext = null;

            switch (pushNotificationType)
            {
                case PushNotificationType.NotSet:
                case PushNotificationType.RosterChange:
                    ModelService.ListOfRosters = await WebService.GetRosters(ModelService.Logon);
                    // Matching on XmlId keeps this view model tied to the same roster even though
                    // the list holds new objects.
                    var updatedRoster = ModelService.ListOfRosters.Rosters.FirstOrDefault(roster => roster.XmlId == XmlId);
                    if (updatedRoster != null)
                    {
                        _roster = updatedRoster;
                    }
                    navigationMessageType = NavigationMessageType.Rosters;
                    // Counts as success, but SendNavigationMessage runs only for
                    // DownloadResult.Success, so no navigation message is sent for this case.
                    downloadResult = DownloadResult.SuccessWithoutNavigation;
                    break;
                case PushNotificationType.VideoCallRequest:
                    if (await ProcessVideoCallRequest())
                    {
                        navigationMessageType = NavigationMessageType.VideoCall;
                        // A new VideoCallViewModel is created here and passed as the binding
                        // context of the navigation message below.
                        bindingContext = new VideoCallViewModel(AggregateService);
                        downloadResult = DownloadResult.Success;
                    }
                    break;
            }

            // Both success kinds refresh this instance and the home view and return true; only
            // Success also navigates.
            if (downloadResult == DownloadResult.Success || downloadResult == DownloadResult.SuccessWithoutNavigation)
            {
                Refresh();
                SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);
                result = true;
            }

            if (downloadResult == DownloadResult.Success)
            {
                SendNavigationMessage(navigationMessageType, bindingContext);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Asks the roster list to refresh and raises changes for Status and Request on this
        /// instance.
        /// </summary>
        public void Refresh()
        {
            SendActionMessage<RostersViewModel>(ActionMessageType.Refresh);
            this.RaisePropertyChanged(() => Status);
            this.RaisePropertyChanged(() => Request);
        }

        private void ProcessResults(List<RosterStatusChangeResult> results, Request request)
        {
            // Sends one alert per error string. The title is the shift-start or shift-end error
            // title for those requests; any other request uses its enum name, for example
            // "Accept".
            foreach (var result in results)
            {
                if (!result.Success)
                {
                    foreach (var error in result.Errors)
                    {
                        string title = request.ToString();
                        switch (request)
                        {
                            case Request.ShiftStart:
                                title = TermValue.RequestShiftStartErrorTitle;
                                break;
                            case Request.ShiftEnd:
                                title = TermValue.RequestShiftEndErrorTitle;
                                break;
                        }

                        SendAlertMessage(NavigationMessageType.Rosters, title, error, NotificationType.NotSet);
                    }
                }
            }
        }

        public string ViewTitle
        {
            get
            {
                // Matches LocationName but ignores IsFake, and returns empty rather than null when
                // the name is null or empty.
                if (_roster == null || _roster.Locations == null || _roster.Locations.Count == 0 || string.IsNullOrEmpty(_roster.Locations[0].Name))
                {
                    return string.Empty;
                }
                return _roster.Locations[0].Name;
            }
        }

        public string DriveCommandImage
        {
            get
            {
                // The enabled image is shown only when a postcode is present, matching
                // CanExecuteDrive.
                if (DetailPresent)
                {
                    return string.Format(Images.CommandImage.Drive);
                }
                return string.Format(Images.CommandImage.DriveDisabled);
            }
        }
        public string DriveCommandText
        {
            get { return TermValue.DriveCommandText; }
        }

        public System.Windows.Input.ICommand PerformDrive
        {
            get
            {
                return CreateCommand(
                    () => ExecuteDrive(),
                    () => CanExecuteDrive);
            }
        }

        public bool CanExecuteDrive
        {
            get { return DetailPresent; }
        }

        /// <summary>
        /// Builds a URI by appending the first location's postcode, with spaces removed, to
        /// TermValue.NavigationUri, then opens it on the device; all three OS branches read that
        /// same value. For example, postcode "AB1 2CD" is appended as "AB12CD".
        /// </summary>
        public void ExecuteDrive()
        {
            try
            {
                string navigationUri;
                switch (ClientDevice.OS)
                {
                    case OS.Android:
                        navigationUri = TermValue.NavigationUri;
                        break;
                    case OS.iOS:
                        navigationUri = TermValue.NavigationUri;
                        break;
                    default:
                        navigationUri = TermValue.NavigationUri;
                        break;
                }

                // Throws if there is no location, address or postcode; the catch below tags the
                // exception and the method returns without opening anything.
                string postcode = _roster.Locations[0].Address.Postcode.Replace(" ", "");

                var uri = new Uri(string.Format("{0}{1}", navigationUri, postcode));
                ClientDevice.OpenUri(uri);
            }
            catch (Exception e)
            {
                AnalyticsService.TagException(e, "ExecuteDrive", null);
            }
        }

        public bool DetailPresent
        {
            // True only when the first location has an address with a non-null postcode; an empty
            // postcode still counts as present.
            get { return _roster.Locations?.FirstOrDefault()?.Address?.Postcode != null; }
        }

        public bool IsFake
        {
            get { return _isFake; }
            // Raises only IsFake; the dependent texts read the flag the next time they are
            // fetched.
            set
            {
                _isFake = value;
                RaisePropertyChanged("IsFake");
            }
        }

        public bool Equals(RosterViewModel other)
        {
            // Two instances are equal when their rosters share an XmlId, whatever their other
            // state.
            return Roster.XmlId == other.Roster.XmlId;
        }

        public string RosterStatusText
        {
            get
            {
                if (IsFake)
                {
                    return string.Empty;
                }

                // A status with no case here falls back to the unconfirmed text.
                switch (Roster.Status)
                {
                    case RosterStatus.Unconfirmed:
                        return TermValue.RosterStatusTextUnconfirmed;
                    case RosterStatus.Confirmed:
                        return TermValue.RosterStatusTextConfirmed;
                    case RosterStatus.Nulled:
                        return TermValue.RosterStatusTextNulled;
                    case RosterStatus.InProgress:
                        return TermValue.RosterStatusTextInProgress;
                    case RosterStatus.Completed:
                        return TermValue.RosterStatusTextCompleted;
                    case RosterStatus.Dropping:
                        return TermValue.RosterStatusTextDropping;
                    case RosterStatus.Dropped:
                        return TermValue.RosterStatusTextDropped;
                    case RosterStatus.Scheduled:
                        return TermValue.RosterStatusTextScheduled;
                }
                return TermValue.RosterStatusTextUnconfirmed;
            }
        }

        public override bool CanDownload(PushNotificationType pushNotificationType)
        {
            // Accepts only RosterChange and VideoCallRequest; NotSet is handled by
            // SpecificDownload only when Download is called with it directly.
            switch (pushNotificationType)
            {
                case PushNotificationType.RosterChange:
                case PushNotificationType.VideoCallRequest:
                    return true;
                default:
                    return false;

            }
        }

        public string ToggleStateBackgroundColor
        {
            get
            {
                // For non-IVR rosters, AllowRosterStateChangePostConfirmation is true only when
                // Scheduled, so this condition is false and they get the theme colour. For IVR
                // rosters with the config flag set, any status other than Scheduled gets the
                // unselected colour.
                return AllowRosterStateChangePostConfirmation && Status != RosterStatus.Scheduled ? TermValue.UnselectedBackgroundColour : AppThemeColorService.Color;
            }
        }

        private async Task PerformRequestTasking(Guid rosterXmlId)
        {
            // Hands the roster id to the shared LogonViewModel with ProceedToRequestTasking and
            // false, using the current logon.
            await _logonViewModel.PerformRequestTasking(ModelService.Logon, rosterXmlId, ActionToPerformType.ProceedToRequestTasking, false);
        }

        public RosterDownloadStatus DownloadStatus
        {
            get { return _roster.DownloadStatus; }
        }

        #endregion Properties 

        public System.Windows.Input.ICommand PerformSmartDocs
        {
            get
            {
                // The CommandOrigin parameter only decides which view model shows the busy state.
                return this.CreateCommand<CommandOrigin>(
                    commandOrigin => ExecuteSmartDocs(commandOrigin),
                    (commandOrigin) => CanExecuteSmartDocs);
            }
        }

        public bool CanExecuteSmartDocs
        {
            get
            {
                return GetCanExecuteSmartDocs();
            }
        }

        /// <summary>
        /// Requires the roster to have associated SmartDocs and to be Confirmed or InProgress.
        /// </summary>
        private bool GetCanExecuteSmartDocs()
        {
            return (AssociatedSmartDocs && (Status == RosterStatus.Confirmed || Status == RosterStatus.InProgress));
        }

        /// <summary>
        /// Builds a filter for this roster, requests its SmartDocs and stores them in ModelService.
        /// A non-empty list opens the SmartDocs page, an empty list shows an alert, and a failed
        /// result goes to ProcessException. A thrown exception is tagged and shows the same alert
        /// as an empty list.
        /// </summary>
        public async void ExecuteSmartDocs(CommandOrigin commandOrigin)
        {
            try
            {
                IBusyHandler busyHandler = GetBusyHandler(commandOrigin);

                using (new IsBusyWrapper(busyHandler))
                {
                    string filterXml = FilterXmlService.CreateFilterXml(_roster.XmlId);

                    var result = await WebService.RequestSmartDocs(ModelService.Logon, filterXml);

                    if (result.Success)
                    {
                        ModelService.SmartDocs = result.Data.Tasking.SmartDocs.SmartDoc;

                        if (ModelService.SmartDocs.Count > 0)
                        {
                            // The shared SmartDocsViewModel is configured before navigating, so
                            // the page opens with this roster's id, Post mode and completion
                            // callback.
                            ViewModelLocator.Current.SmartDocsViewModel.RosterXmlId = _roster.XmlId;
                            ViewModelLocator.Current.SmartDocsViewModel.EventMode = EventMode.Post;
                            // The callback captures this instance, so finishing the documents sets
                            // SmartDocsReviewed here, which stores the change through
                            // ModelService.Update.
                            ViewModelLocator.Current.SmartDocsViewModel.ExecuteDonePostAction = () => { SmartDocsReviewed = true; };
                            SendNavigationMessage(NavigationMessageType.SmartDocs);
                        }
                        else
                        {
                            SendErrorAlertMessage(TermValue.NoSmartDocsTitle, TermValue.NoSmartDocsMessage);
                        }
                    }
                    else
                    {
                        ProcessException(result.Message, NavigationMessageType.Roster);
                    }
                }
            }
            catch (Exception e)
            {
                e.Tag("ExecuteSmartDocs");
                SendErrorAlertMessage(TermValue.NoSmartDocsTitle, TermValue.NoSmartDocsMessage);
            }
        }

        private IBusyHandler GetBusyHandler(CommandOrigin commandOrigin)
        {
            // Parent sends the busy state to the roster list view model; any other origin shows it
            // on this instance.
            return commandOrigin == CommandOrigin.Parent ? ViewModelLocator.Current.RostersViewModel : this;
        }

        public string SmartDocsCommandText
        {
            get { return TermValue.SmartDocsCommandText; }
        }

        public string SmartDocsCommandImage
        {
            get { return CommandImage.SmartDocs; }
        }

        public string SmartDocsThemeImage
        {
            get { return ThemeImage.SmartDocs; }
        }

        public bool AssociatedSmartDocs
        {
            get { return _roster.AssociatedSmartDocs; }
        }

        public bool ShowToggleStateCommandImage
        {
            get
            {
                // Both Allow flags must hold. With associated SmartDocs, the documents must also
                // have been reviewed, so an unreviewed roster hides the image whatever the flags
                // say.
                return AssociatedSmartDocs ? SmartDocsReviewed && AllowRosterStateChangePostConfirmation && AllowRosterStateChangeViaButton : AllowRosterStateChangePostConfirmation && AllowRosterStateChangeViaButton;
            }
        }

        public bool SmartDocsReviewed
        {
            // Stored on the roster model rather than in a field, so it travels with the roster.
            get { return _roster.SmartDocsReviewed; }
            set
            {
                // No-op when unchanged. Otherwise it persists the roster and raises the two
                // properties that depend on this flag.
                if (_roster.SmartDocsReviewed != value)
                {
                    _roster.SmartDocsReviewed = value;
                    ModelService.Update(_roster);
                    RaisePropertyChanged("SmartDocsReviewed");
                    this.RaisePropertyChanged(() => ShowSmartDocsThemeImage);
                    this.RaisePropertyChanged(() => ShowToggleStateCommandImage);
                }
            }
        }

        public bool ShowSmartDocsThemeImage
        {
            // Shown only while associated documents are still unreviewed.
            get { return AssociatedSmartDocs && !SmartDocsReviewed; }
        }

        public List<string> CheckPointCodes
        {
            get { return _roster.CheckPointCodes; }
        }

        /// <summary>
        /// Becomes true AllowedMinsPreShiftStart minutes before From. For example, with From 09:00
        /// and 15 minutes it is true from 08:45; IsStartLate is true from 09:00, and with 10 post
        /// minutes IsStartVeryLate is true from 09:10.
        /// </summary>
        public bool IsStartDue { get { return DateTime.Now.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreShiftStart)) >= _roster.From; } }

        public bool IsStartLate { get { return DateTime.Now >= _roster.From; } }

        public bool IsStartVeryLate { get { return DateTime.Now >= _roster.From.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostShiftStart)); } }

        /// <summary>
        /// Same windows as the start checks, measured against To with the end-shift minute
        /// settings.
        /// </summary>
        public bool IsEndDue { get { return DateTime.Now.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPreShiftEnd)) >= _roster.To; } }

        public bool IsEndLate { get { return DateTime.Now >= _roster.To; } }

        public bool IsEndVeryLate { get { return DateTime.Now >= _roster.To.Add(TimeSpan.FromMinutes(ConfigurationService.AllowedMinsPostShiftEnd)); } }

        /// <summary>
        /// Checks the most severe state first, so very late wins over late and late wins over due.
        /// InProgress rosters use the end times, and every other status uses the start times. For
        /// example, a Scheduled roster from 09:00 with 15 pre and 10 post minutes is late at 09:05.
        /// With reminders off, or when nothing is due, the result is an empty string.
        /// </summary>
        public string RosterTypeImageBackgroundColour
        {
            get
            {
                if (ConfigurationService.StartAndEndShiftReminders)
                {
                    if (Status == RosterStatus.InProgress)
                    {
                        if (IsEndVeryLate)
                        {
                            return TermValue.IsVeryLateBackgroundColour;
                        }
                        if (IsEndLate)
                        {
                            return TermValue.IsLateBackgroundColour;
                        }
                        if (IsEndDue)
                        {
                            return TermValue.IsDueBackgroundColour;
                        }
                    }
                    else
                    {
                        if (IsStartVeryLate)
                        {
                            return TermValue.IsVeryLateBackgroundColour;
                        }
                        if (IsStartLate)
                        {
                            return TermValue.IsLateBackgroundColour;
                        }
                        if (IsStartDue)
                        {
                            return TermValue.IsDueBackgroundColour;
                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Lets callers refresh the icon as time passes, since its colour depends on the current
        /// time.
        /// </summary>
        public void RaiseRosterTypeImagePropertyChanged()
        {
            this.RaisePropertyChanged(() => RosterTypeImage);
        }

        public double StartDueTotalMinutes
        {
            get { return Extensions.DueTotalMinutes(_roster.From); }
        }

        public double EndDueTotalMinutes
        {
            get { return Extensions.DueTotalMinutes(_roster.To); }
        }

        /// <summary>
        /// Returns a Task, unlike the async void commands, so callers can await it. It uploads only
        /// when the device is connected and no upload is already running; offline, it only reports
        /// the pending count. Exceptions are tagged and not rethrown.
        /// </summary>
        public async Task Upload()
        {
            using (new IsUploadingWrapper(this))
            {
                try
                {
                    if (ClientDevice.IsConnected)
                    {
                        if (!UploadService.UploadInProgress)
                        {
                            await UploadService.UploadTaskingResponses();
                        }
                    }
                    else
                    {
                        UploadService.NotifyUploadCount();
                    }
                }
                catch (Exception e)
                {
                    e.Tag("Upload");
                }
            }
        }

        public bool CanUpload
        {
            get { return TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty) > 0; }
        }

        public bool IsUploading
        {
            get { return _isUploading; }
            set
            {
                if (_isUploading != value)
                {
                    _isUploading = value;
                    this.RaisePropertyChanged(() => IsUploading);
                }
            }
        }

        public System.Windows.Input.ICommand PerformDisplayNotes
        {
            get
            {
                return CreateCommand(() => ExecuteDisplayNotes(), () => CanExecuteDisplayNotes);
            }
        }

        public bool CanExecuteDisplayNotes
        {
            get
            {
                // Both title and detail must be non-empty; one alone keeps the command disabled.
                return !string.IsNullOrEmpty(NoteTitle) && !string.IsNullOrEmpty(NoteDetail);
            }
        }

        public void ExecuteDisplayNotes()
        {
            // Shows the note as an alert while the Roster view is active.
            SendAlertMessage(NavigationMessageType.Roster, NoteTitle, NoteDetail, NotificationType.NotSet);
        }

        public string DisplayNotesCommandText
        {
            get { return TermValue.DisplayNotesCommandText; }
        }

        public string DisplayNotesCommandImage
        {
            get { return CommandImage.DisplayNotes32; }
        }

        public string ServiceNameText
        {
            // Formats as "service (grade)"; a null part prints as empty, so a missing grade gives
            // "Service ()".
            get { return string.Format("{0} ({1})", _roster.ServiceName, _roster.GradeAbbreviation); }
        }
    }
}
