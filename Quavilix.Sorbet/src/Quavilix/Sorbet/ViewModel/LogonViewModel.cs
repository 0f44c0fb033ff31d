/*
 * Runs the logon screen's sign-in flow, from entered or scanned credentials to the first working
 * screen. ExecuteLogon validates the fields, then on a connected device calls PreAuthenticate,
 * CompatibilityCheck, Authenticate and RequestConfiguration in order. After that, either
 * PerformSuccessfulHome loads the home data or PerformRequestWorkloadOptions picks between
 * tasking, smart docs, a message and the workload options screen. Offline, it falls back to
 * ModelService.LocalLogon. NFC and barcode payloads fill the same AccountKey, Username and
 * Password properties and then call ExecuteLogon. Each success path stores the Logon in
 * ModelService, saves the last account key and username in ConfigurationService, navigates and
 * clears IsBusy; the Post… action hooks let outside code add steps.
 */
namespace Quavilix.Sorbet.ViewModel
{
    using GalaSoft.MvvmLight.Command;
    using Model;
    using Newtonsoft.Json;
    using Service;
    using Service.Interfaces;
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using MangoModel = Quavilix.Sorbet.MangoModel;
    using System.Threading.Tasks;
    using System.Text;
    using System.Windows.Input;
    using ViewModel.Interfaces;
    using ViewModel.Interfaces.Handlers;
    using ViewModel.Interfaces.Commanders;

    /// <summary>
    /// View model behind the logon screen. Besides the logon chain, it backs the device info,
    /// terms, NFC start, facial image capture, barcode scan, clear and device-location commands
    /// through the commander interfaces it implements.
    /// </summary>
    public class LogonViewModel : ExtendedViewModelBase, IIsPortraitHandler, IDeviceInfoCommander, IClearCommander, ILogonCommander, IRefreshable, IViewTandCCommander, INfcResultHandler, IAppStoreServiceInvoker, IStartCommander, IImageCaptureCommander, IScanCommander, IDeviceLocationLinkedCommander
    {
        #region Private fields

        private string _accountKey;
        private string _username;
        private string _password;
        /// <summary>
        /// Starts as an empty string rather than null, so the environment message in
        /// ExecuteEnvironment never shows a null Url before something sets it.
        /// </summary>
        private string _url = string.Empty;
        bool _isPortrait;
        /// <summary>
        /// Name of a location linked to the device, shown by ExecuteDeviceLocationLinked. It is
        /// filled from a ProceedToMessage response and emptied by every successful navigation path.
        /// </summary>
        string _deviceLocationLinkedLocationText;
        #endregion

        public event Action<string> SavingProgressChanged;

        #region Constructor

        /// <summary>
        /// Pre-fills the form from ConfigurationService. Only the username is restored, and only
        /// when RememberMe is on; the password always starts empty.
        /// </summary>
        public LogonViewModel(IAggregateService aggregateService) : base(aggregateService)
        {
            if (RememberMe)
            {
                Username = ConfigurationService.LastUsername;
                Password = string.Empty;
            }
            else
            {
                Username = string.Empty;
                Password = string.Empty;
            }
            // Joins the stored prefix and key back into one string, undoing the split made in
            // ExecuteLogon. For example, prefix "TEST" and key "ABC" give "TESTABC". When both are
            // empty the field starts empty.
            AccountKey = $"{ConfigurationService.LastAccountKeyPrefix}{ConfigurationService.LastAccountKey}";
        }

        /// <summary>
        /// Clears the form. Setting RememberMe to false goes through its setter, so it also changes
        /// the persisted ConfigurationService.RememberMe setting, not just this screen.
        /// </summary>
        private void ResetAllLogonValues()
        {
            AccountKey = string.Empty;
            Username = string.Empty;
            Password = string.Empty;
            RememberMe = false;
        }

        #endregion

        #region DeviceId Public Properties

        public ICommand PerformDeviceId => CreateCommand(ExecuteDeviceId, () => CanExecuteDeviceId);
        public void ExecuteDeviceId()
        {
            // Shows a fixed message through the navigation channel; no device identifier is read
            // here.
            SendNavigationMessage(NavigationMessageType.Message, "Device Id", "MyDevice");
        }

        #endregion

        #region Environment Public Properties

        public ICommand PerformEnvironment => CreateCommand(ExecuteEnvironment, () => CanExecuteEnvironment);
        public void ExecuteEnvironment()
        {
            SendNavigationMessage(NavigationMessageType.Message, "Environment", Url);
        }
        #endregion

        #region Logon Public Properties

        public ICommand PerformLogon => CreateCommand(ExecuteLogon, () => CanExecuteLogon);
        /// <summary>
        /// These CanExecute flags are constant true, so the related commands are always enabled.
        /// </summary>
        public bool CanExecuteLogon => true;
        public bool CanExecuteDeviceId => true;
        public bool CanExecuteEnvironment => true;

        public bool CanExecuteClear => true;

        public void ExecuteLogonNew()
        {
            // Reflects over the public static properties of TermValue, skipping Resolver. For each
            // one it looks up the field of the same name on TermKey and builds lines of the form
            // ">key value". Every property it reads needs a matching field on TermKey: otherwise
            // GetField returns null and the GetValue call throws.
            var properties = typeof(TermValue).GetProperties(BindingFlags.Static | BindingFlags.Public).Where(property => property.Name != "Resolver");
            var keys = typeof(TermKey);
            var sb = new StringBuilder();
            foreach (var property in properties)
            {
                object key = keys.GetField(property.Name).GetValue(null);
                object value = property.GetValue(null);
                sb.AppendLine($">{key} {value}");
            }
            var s = sb.ToString();
        }
        /// <summary>
        /// Entry point for the logon command and for NFC and barcode logons. It is async void, so
        /// callers cannot await it. Every exception must be handled inside, which is why the whole
        /// body sits in one try. IsValid shows its own error, so an invalid form simply returns.
        /// </summary>
        public async void ExecuteLogon()
        {
            try
            {
                if (IsValid())
                {
                    // Set before any network call. From here on, the success handlers, the update
                    // alerts and the error paths are what clear it.
                    IsBusy = true;

                    if (ClientDevice.IsConnected)
                    {
                        // CreateLogon copies the form values, so the account-key split below
                        // changes only this Logon object. The AccountKey property keeps what the
                        // user typed.
                        var currentLogon = CreateLogon();

                        // Cache the service url to prevent it being changed during tasks like claiming or clearing
                        WebService.SoapUrl = AccountKey.GetRedirectionUrl();

                        // Split out accountKeyPrefix and accountKey
                        string currentAccountKey = currentLogon.AccountKey;

                        // Removes "TEST" from the upper-cased key and treats whatever was removed
                        // as the prefix. For example, "testABC" gives AccountKey "ABC", and
                        // "TESTABC".Replace("ABC", "") gives AccountKeyPrefix "TEST". A key with
                        // no "TEST" gets an empty prefix.
                        currentLogon.AccountKey = currentLogon.AccountKey.ToUpper().Replace("TEST", string.Empty);
                        currentLogon.AccountKeyPrefix = currentAccountKey.ToUpper().Replace(currentLogon.AccountKey.ToUpper(), string.Empty);

                        // Each logon through this screen starts as a primary logon.
                        ConfigurationService.IsSecondaryLogon = false;
                        // A key of just "TEST" becomes empty after the split and lands in the
                        // warning branch below instead of reaching the server.
                        if (!string.IsNullOrEmpty(currentLogon.AccountKey))
                        {
                            var preAuthenticateResponse = await WebService.PreAuthenticate(currentLogon);
                            if (preAuthenticateResponse.Success)
                            {
                                var compatibilityCheckResponse = await WebService.CompatibilityCheck(currentLogon);
                                if (compatibilityCheckResponse.Success)
                                {
                                    // A missing response body or app action, or any action other
                                    // than the two handled below, falls through to authentication.
                                    var appAction = compatibilityCheckResponse.Data?.CompatibilityCheck?.AppAction;
                                    if (appAction != null)
                                    {
                                        switch (appAction)
                                        {
                                            case AppAction.RecommendUpdate:
                                                // Returns without authenticating. Whether the logon
                                                // continues depends on the button the user presses
                                                // in the alert.
                                                SendRecommendUpdateAlert(currentLogon);
                                                return;
                                            case AppAction.RequireUpdate:
                                                // Required update: the logon stops here, and the
                                                // alert only offers the store listing.
                                                SendRequireUpdateAlert();
                                                return;
                                        }
                                    }
                                    await PerformAuthenticate(currentLogon);
                                }
                                else
                                {
                                    ProcessException(compatibilityCheckResponse.Message, NavigationMessageType.Logon);
                                }
                            }
                            else
                            {
                                ProcessException(preAuthenticateResponse.Message, NavigationMessageType.Logon);
                            }
                        }
                        else
                        {
                            ProcessWarning(new Exception(TermValue.InvalidLogonPrompt), NavigationMessageType.Logon);
                        }
                    }
                    else
                    {
                        // Offline path. It checks the raw AccountKey, prefix still included,
                        // against locally held credentials. On success it passes a null logon, so
                        // PerformSuccessfulLogon uses whatever ModelService.Logon already holds.
                        if (ModelService.LocalLogon(AccountKey, Username, Password))
                        {
                            PerformSuccessfulLogon(null, NavigationMessageType.TaskList);
                        }
                        else
                        {
                            ProcessNetworkConnectionError();
                        }
                    }
                }
            }
            catch (ErrorException eventException)
            {
                ProcessException(eventException);
            }
            catch (Exception exception)
            {
                exception.Tag();
                ProcessNetworkConnectionError();
            }
        }

        /// <summary>
        /// Clears IsBusy first so the screen is usable behind the alert. The alert is posted
        /// through DelayedActionService with a 1 ms delay instead of directly. Both buttons clear
        /// IsBusy again; the first also opens the store listing, and neither continues the logon.
        /// </summary>
        private void SendRequireUpdateAlert()
        {
            IsBusy = false;
            DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), () =>
            {
                SendAlertMessage(TermValue.RequireUpdateTitle, TermValue.RequireUpdateMessage, () =>
                {
                    IsBusy = false;
                    AppStoreService.LaunchStoreListing();
                }, () =>
                {
                    IsBusy = false;
                }, TermValue.UpdateOkText, TermValue.UpdateCancelText);
            });
        }

        /// <summary>
        /// The first button opens the store listing. The second continues the logon by calling
        /// PerformAuthenticate with the logon already prepared in ExecuteLogon. That continuation
        /// runs later, outside ExecuteLogon's try block, so it repeats the same catch handling
        /// itself.
        /// </summary>
        private void SendRecommendUpdateAlert(Logon currentLogon)
        {
            IsBusy = false;
            DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(1), () =>
            {
                SendAlertMessage(TermValue.RecommendUpdateTitle, TermValue.RecommendUpdateMessage, () =>
                {
                    IsBusy = false;
                    AppStoreService.LaunchStoreListing();
                }, async () =>
                {
                    try
                    {
                        IsBusy = true;
                        await PerformAuthenticate(currentLogon);
                    }
                    catch (ErrorException eventException)
                    {
                        ProcessException(eventException);
                    }
                    catch (Exception exception)
                    {
                        exception.Tag();
                        ProcessNetworkConnectionError();
                    }
                }, TermValue.UpdateOkText, TermValue.UpdateCancelText);
            });
        }

        /// <summary>
        /// Authenticates, then always moves on to the configuration request. The user's features
        /// and display name are copied only when the response carries a User, so a success without
        /// one keeps the earlier ModelService.Features.
        /// </summary>
        private async Task PerformAuthenticate(Logon currentLogon)
        {
            var authenticateResponse = await WebService.Authenticate(currentLogon);
            if (authenticateResponse.Success)
            {
                if ((authenticateResponse.Data?.User != null))
                {
                    ModelService.Features = authenticateResponse.Data.User.Features;
                    currentLogon.Name = authenticateResponse.Data.User.Name;
                }

                await PerformRequestConfiguration(currentLogon);
            }
            else
            {
                ProcessException(authenticateResponse.Message, NavigationMessageType.Logon);
            }
        }

        /// <summary>
        /// Requests the "General" configuration for the "Handheld.Android" client. The connection
        /// timeout is read from ConfigurationService only after the reset and the new groups are
        /// stored, and is taken as milliseconds.
        /// </summary>
        public async Task PerformRequestConfiguration(Logon currentLogon)
        {
            var requestConfigurationResponse = await WebService.RequestConfiguration(currentLogon, "Handheld.Android", "General");

            if (requestConfigurationResponse.Success)
            {
                if (requestConfigurationResponse.Data != null)
                {
                    ConfigurationService.Reset();
                    ModelService.ConfigurationGroups = requestConfigurationResponse.Data.Tasking.Configuration;
                    WebService.SetCancellationTokenSourceTimeSpan(TimeSpan.FromMilliseconds(ConfigurationService.ConnectionTimeout));
                }
                // A success without data skips the reset and still branches here, using whatever
                // MySmartTask value ConfigurationService already holds.
                if (ConfigurationService.MySmartTask)
                {
                    await PerformSuccessfulHome(currentLogon);
                }
                else
                {
                    await PerformRequestWorkloadOptions(currentLogon);

                }
            }
            else
            {
                ProcessException(requestConfigurationResponse.Message, NavigationMessageType.Logon);
            }
        }
        /// <summary>
        /// Requests the workload options with an empty second argument and routes the logon by the
        /// action the server returns. A success without data keeps the earlier
        /// ModelService.WorkloadOptions, and the switch runs on that.
        /// </summary>
        public async Task PerformRequestWorkloadOptions(Logon currentLogon)
        {
            var requestWorkloadOptionsResponse = await WebService.RequestWorkloadOptions(currentLogon, string.Empty);

            if (requestWorkloadOptionsResponse.Success)
            {
                if (requestWorkloadOptionsResponse.Data != null)
                {
                    ModelService.WorkloadOptions = requestWorkloadOptionsResponse.Data.Tasking.WorkloadOptions;
                }

                switch (ModelService.WorkloadOptions.ActionToPerform)
                {
                    // TraditionalBehaviour, OpenScanning, SmartFormsOnly and any unlisted action
                    // all request tasking without a roster id, passing the action through. Only
                    // ProceedToRequestTasking passes the roster XmlId.
                    case MangoModel.ActionToPerformType.TraditionalBehaviour:
                        await PerformRequestTasking(currentLogon, actionToPerformType: ModelService.WorkloadOptions.ActionToPerform);
                        break;
                    case MangoModel.ActionToPerformType.ProceedToRequestTasking:
                        await PerformRequestTasking(currentLogon, ModelService.WorkloadOptions.XmlId, ModelService.WorkloadOptions.ActionToPerform);
                        break;
                    case MangoModel.ActionToPerformType.WorkloadOptions:
                        // The next four handlers either finish the logon themselves or hand off to
                        // another request. Each one clears IsBusy or leaves that to its callee.
                        PerformSuccessfulWorkloadOptions(currentLogon);
                        break;
                    case MangoModel.ActionToPerformType.ProceedToRequestSmartDocs:
                        await PerformRequestSmartDocs(currentLogon, ModelService.WorkloadOptions.XmlId);
                        break;
                    case MangoModel.ActionToPerformType.ProceedToMessage:
                        PerformMessage(currentLogon, ModelService.WorkloadOptions.ProceedToMessageInfo);
                        break;

                    case MangoModel.ActionToPerformType.OpenScanning:
                        await PerformRequestTasking(currentLogon, actionToPerformType: ModelService.WorkloadOptions.ActionToPerform);
                        break;
                    case MangoModel.ActionToPerformType.SmartFormsOnly:
                        await PerformRequestTasking(currentLogon, actionToPerformType: ModelService.WorkloadOptions.ActionToPerform);
                        break;
                    default:
                        await PerformRequestTasking(currentLogon, actionToPerformType: ModelService.WorkloadOptions.ActionToPerform);
                        break;
                }
            }
            else
            {
                ProcessException(requestWorkloadOptionsResponse.Message, NavigationMessageType.Logon);
            }
        }

        /// <summary>
        /// Fetches the tasking and installs it in ModelService. The defaults fit the plain
        /// open-scanning logon. resetForInjection clears the existing tasking first, passing false,
        /// before anything else is replaced.
        /// </summary>
        public async Task PerformRequestTasking(Logon currentLogon, Guid? rosterXmlId = null, MangoModel.ActionToPerformType actionToPerformType = MangoModel.ActionToPerformType.OpenScanning, bool resetForInjection = false)
        {
            var requestTaskingResponse = await WebService.RequestTasking(currentLogon, rosterXmlId, actionToPerformType);
            {
                if (requestTaskingResponse.Success)
                {
                    // Determine whether or not the model should be reset
                    if (resetForInjection)
                    {
                        await ModelService.ResetTasking(false);
                    }

                    if (requestTaskingResponse.Data != null)
                    {
                        ModelService.Tasking = requestTaskingResponse.Data.Tasking;

                        // With a roster id, the tasking is reset only when the id differs from
                        // LastRosterXmlId. For example, if Last is A, asking for B resets and sets
                        // Current to B, while asking for A keeps the local state. Without an id,
                        // both roster ids are cleared to Guid.Empty.
                        if (rosterXmlId.HasValue)
                        {
                            if (ConfigurationService.LastRosterXmlId != rosterXmlId)
                            {
                                ConfigurationService.TaskListChangePending = false;
                                await ModelService.ResetTasking();
                                ConfigurationService.CurrentRosterXmlId = rosterXmlId.Value;
                            }
                        }
                        else
                        {
                            ConfigurationService.TaskListChangePending = false;
                            await ModelService.ResetTasking();
                            ConfigurationService.LastRosterXmlId = Guid.Empty;
                            ConfigurationService.CurrentRosterXmlId = Guid.Empty;
                        }
                        // Secondary logons are enabled only for a MobileSharedPrimary roster, and
                        // the flag is reset first so a previous roster's setting does not carry
                        // over.
                        ConfigurationService.AllowSecondaryLogon = false;
                        ConfigurationService.PrimaryLoginName = currentLogon.Username;
                        if (requestTaskingResponse.Data.Tasking.Roster != null && requestTaskingResponse.Data.Tasking.Roster.Type == MangoModel.RosterType.MobileSharedPrimary)
                        {
                            ConfigurationService.AllowSecondaryLogon = true;
                        }
                        await EstimoteService.Start();
                    }
                    // Navigation depends on the requested action and runs even when the response
                    // had no data. SmartFormsForMySmartTask navigates nowhere, because
                    // PerformSuccessfulHome calls this method and then goes to Home itself.
                    switch (actionToPerformType)
                    {
                        case MangoModel.ActionToPerformType.SmartFormsForMySmartTask:
                            break;
                        case MangoModel.ActionToPerformType.SmartFormsOnly:
                            PerformSuccessfulLogon(currentLogon, NavigationMessageType.SmartForms);
                            break;
                        default:
                            PerformSuccessfulLogon(currentLogon);
                            break;
                    }
                }
                else
                {
                    ProcessException(requestTaskingResponse.Message, NavigationMessageType.Logon);
                }
            }
        }

        /// <summary>
        /// Builds a filter for one roster and requests its smart docs. The IsBusyWrapper is
        /// disposed when the using block ends, including on an exception.
        /// </summary>
        public async Task PerformRequestSmartDocs(Logon currentLogon, Guid rosterXmlId)
        {
            using (new IsBusyWrapper(this))
            {
                // Create a FilterXml representing that we only want to perform actions on a specific task list
                var filterXml = FilterXmlService.CreateFilterXml(rosterXmlId);

                var requestSmartDocsResponse = await WebService.RequestSmartDocs(currentLogon, filterXml);
                {
                    if (requestSmartDocsResponse.Success)
                    {
                        ModelService.SmartDocs = requestSmartDocsResponse.Data.Tasking.SmartDocs.SmartDoc;
                        // With at least one document, the logon is stored here, because
                        // PerformSuccessfulLogon is not called on this path, and the SmartDocs
                        // screen is prepared and opened. With none, the logon falls back to
                        // requesting tasking for the same roster.
                        if (ModelService.SmartDocs.Count() > 0)
                        {
                            ModelService.Logon = currentLogon;
                            DeviceLocationLinkedLocationText = string.Empty;
                            ViewModelLocator.Current.SmartDocsViewModel.RosterXmlId = rosterXmlId;
                            ViewModelLocator.Current.SmartDocsViewModel.EventMode = EventMode.Pre;
                            SendNavigationMessage(NavigationMessageType.SmartDocs);
                        }
                        else
                        {
                            await PerformRequestTasking(currentLogon, rosterXmlId, MangoModel.ActionToPerformType.ProceedToRequestTasking);
                        }
                    }
                    else
                    {
                        ProcessException(requestSmartDocsResponse.Message, NavigationMessageType.Logon);
                    }
                }
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed from builds
        /// without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        void SetupTestData()
        {
        }

        /// <summary>
        /// Takes a new Logon from the three form fields at call time. Later edits to the form do
        /// not affect it.
        /// </summary>
        Logon CreateLogon()
        {
            var logon = new Logon
            {
                AccountKey = AccountKey,
                Username = Username,
                Password = Password
            };

            return logon;
        }

        /// <summary>
        /// Final step for tasking-based logons. A null logon keeps the existing ModelService.Logon,
        /// as in the offline path. The last prefix, key and username are saved so the constructor
        /// can pre-fill them next time. AccountKeyEmpty is raised by hand because the AccountKey
        /// setter does not raise it.
        /// </summary>
        void PerformSuccessfulLogon(Logon logon = null, NavigationMessageType navigationMessageType = NavigationMessageType.TaskList)
        {
            if (logon != null)
            {
                ModelService.Logon = logon;
            }

            DeviceLocationLinkedLocationText = string.Empty;

            AnalyticsService.TagEvent($"Account : {ModelService.Logon.AccountKey} - {ModelService.Logon.Username}", ClientDevice.ToTagAttributes());

            ConfigurationService.LastAccountKeyPrefix = ModelService.Logon.AccountKeyPrefix;
            ConfigurationService.LastAccountKey = ModelService.Logon.AccountKey;
            ConfigurationService.LastUsername = ModelService.Logon.Username;

            RaisePropertyChanged(() => AccountKeyEmpty);

            switch (navigationMessageType)
            {
                case NavigationMessageType.TaskList:
                    // For the task list, Reset is sent before Refresh, so the list is rebuilt from
                    // the new tasking rather than merged with the old one.
                    SendActionMessage<TaskListViewModel>(ActionMessageType.Reset);
                    SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
                    break;
                case NavigationMessageType.SmartForms:
                    // The SmartForms view model is set to its Pre event mode before navigation, so
                    // it is ready when the screen opens.
                    ViewModelLocator.Current.SmartFormsViewModel.EventMode = EventMode.Pre;
                    break;
            }

            SendNavigationMessage(navigationMessageType);

            // Optional hook run after navigation; IsBusy is cleared only after it returns.
            PostPerformSuccessfulLogonAction?.Invoke();

            IsBusy = false;
        }

        /// <summary>
        /// Same bookkeeping as PerformSuccessfulLogon, but it always stores the given logon and
        /// opens the workload options screen after refreshing its view model.
        /// </summary>
        void PerformSuccessfulWorkloadOptions(Logon logon)
        {
            ModelService.Logon = logon;

            DeviceLocationLinkedLocationText = string.Empty;

            AnalyticsService.TagEvent($"Account : {ModelService.Logon.AccountKey} - {ModelService.Logon.Username}", ClientDevice.ToTagAttributes());

            ConfigurationService.LastAccountKeyPrefix = ModelService.Logon.AccountKeyPrefix;
            ConfigurationService.LastAccountKey = ModelService.Logon.AccountKey;
            ConfigurationService.LastUsername = ModelService.Logon.Username;

            RaisePropertyChanged(() => AccountKeyEmpty);

            SendActionMessage<WorkloadOptionsViewModel>(ActionMessageType.Refresh);

            SendNavigationMessage(NavigationMessageType.WorkloadOptions);

            IsBusy = false;
        }

        /// <summary>
        /// Shows a server-sent message instead of a work screen. It uses the
        /// PostPerformMessageAction hook when one is set, and a plain alert otherwise. Both routes
        /// get the same continuation: ExecuteClear, which wipes the form, the saved last values and
        /// RememberMe, then the message's location name if one is given.
        /// </summary>
        void PerformMessage(Logon logon, MangoModel.ProceedToMessageInfo proceedToMessageInfo)
        {
            ModelService.Logon = logon;

            AnalyticsService.TagEvent($"Account : {ModelService.Logon.AccountKey} - {ModelService.Logon.Username}", ClientDevice.ToTagAttributes());

            ConfigurationService.LastAccountKeyPrefix = ModelService.Logon.AccountKeyPrefix;
            ConfigurationService.LastAccountKey = ModelService.Logon.AccountKey;
            ConfigurationService.LastUsername = ModelService.Logon.Username;

            if (PostPerformMessageAction != null)
            {
                PostPerformMessageAction(proceedToMessageInfo,
                    () =>
                    {
                        ExecuteClear();
                        if (!string.IsNullOrEmpty(proceedToMessageInfo.LocationName))
                        {
                            DeviceLocationLinkedLocationText = proceedToMessageInfo.LocationName;
                        }
                    }
                );
            }
            else
            {
                SendAlertMessage(proceedToMessageInfo.Title, proceedToMessageInfo.Message,
                    () =>
                    {
                        ExecuteClear();
                        if (!string.IsNullOrEmpty(proceedToMessageInfo.LocationName))
                        {
                            DeviceLocationLinkedLocationText = proceedToMessageInfo.LocationName;
                        }
                    },
                    null
                );
            }

            // Cleared as soon as the message is raised, without waiting for the user to dismiss
            // it.
            IsBusy = false;
        }

        /// <summary>
        /// Home flow used when MySmartTask is on. It needs a connection and a RestUrl. Config,
        /// terms, rosters and holiday absences are fetched one after another. The Config flags then
        /// decide whether to fetch the run sheet, the pay summary and the SmartForms tasking.
        /// </summary>
        public async Task PerformSuccessfulHome(Logon logon)
        {
            using (new IsBusyWrapper(this))
            {
                try
                {
                    if (ClientDevice.IsConnected)
                    {
                        if (!string.IsNullOrEmpty(WebService.RestUrl))
                        {
                            ModelService.Config = await WebService.GetConfig(logon);

                            ModelService.ListOfTerms = await WebService.GetTerms(logon);

                            ModelService.ListOfRosters = await WebService.GetRosters(logon);

                            ModelService.AbsenceWrapper = await WebService.GetAbsences(logon, new AbsenceOption { AbsenceType = AbsenceType.Holiday });

                            if (ModelService.Config.AllowRunSheet)
                            {
                                var freshRunSheet = await WebService.GetRunSheet(logon);

                                // Supplement for Job Status
                                if (ModelService.RunSheet?.Jobs != null)
                                {
                                    // Carries local job statuses into the fresh run sheet by
                                    // matching XmlId. For example, a job X that is "Started"
                                    // locally keeps "Started" even if the server sends it with
                                    // another status. Jobs that are not known locally keep the
                                    // server's status.
                                    foreach (var job in freshRunSheet.Jobs)
                                    {
                                        var existingRunSheetJob = (from x in ModelService.RunSheet.Jobs where x.XmlId == job.XmlId select x).FirstOrDefault();
                                        if (existingRunSheetJob != null)
                                        {
                                            job.Status = existingRunSheetJob.Status;
                                        }
                                    }
                                }

                                // Supplement for Run Sheet Status
                                if (ModelService.RunSheet != null && ModelService.RunSheet.XmlId == freshRunSheet.XmlId)
                                {
                                    freshRunSheet.Status = ModelService.RunSheet.Status;
                                }

                                ModelService.RunSheet = freshRunSheet;

                            }
                            if (ModelService.Config.AllowEmployeePaySummary)
                            {
                                ModelService.EmployeePaySummaryData = await WebService.GetEmployeePaySummary(logon);
                            }

                            // We need to save logon because we are no longer calling Tasking
                            ModelService.Logon = logon;

                            DeviceLocationLinkedLocationText = string.Empty;


                            if (ModelService.Config.AllowSmartForms)
                            {
                                // SmartFormsForMySmartTask makes PerformRequestTasking skip
                                // navigation, so this method keeps control and opens Home below.
                                await PerformRequestTasking(logon, actionToPerformType: MangoModel.ActionToPerformType.SmartFormsForMySmartTask);
                            }



                            AnalyticsService.TagEvent($"Account : {ModelService.Logon.AccountKey} - {ModelService.Logon.Username}", ClientDevice.ToTagAttributes());

                            ConfigurationService.LastAccountKeyPrefix = ModelService.Logon.AccountKeyPrefix;
                            ConfigurationService.LastAccountKey = ModelService.Logon.AccountKey;
                            ConfigurationService.LastUsername = ModelService.Logon.Username;

                            RaisePropertyChanged(() => AccountKeyEmpty);

                            SendActionMessage<HomeViewModel>(ActionMessageType.Refresh);
                            SendActionMessage<RostersViewModel>(ActionMessageType.Refresh);

                            ViewModelLocator.Current.HomeViewModel.EventMode = EventMode.Pre;
                            SendNavigationMessage(NavigationMessageType.Home);

                            PostPerformSuccessfulHomeAction?.Invoke();

                            IsBusy = false;

                        }
                        else
                        {
                            ProcessException(new Exception(TermValue.InvalidAccountKey), NavigationMessageType.Logon);
                        }
                    }
                    else
                    {
                        ProcessException(new Exception(TermValue.LogonNoConnectivityMessage), NavigationMessageType.Logon);
                    }
                }
                catch (ErrorException eventException)
                {
                    ProcessException(eventException);
                }
                catch (Exception exception)
                {
                    ProcessException(exception, NavigationMessageType.Logon);
                }
            }
        }

        /// <summary>
        /// Checks the fields in a fixed order and reports only the first problem: account key, then
        /// username, then password. A mock location provider also blocks logon even when all fields
        /// are filled. Empty and null fail alike.
        /// </summary>
        public bool IsValid()
        {
            if (string.IsNullOrEmpty(AccountKey))
            {
                ProcessException(new Exception(TermValue.AccountKeyNotProvidedMessage), NavigationMessageType.Logon);
                return false;
            }
            if (string.IsNullOrEmpty(Username))
            {
                ProcessException(new Exception(TermValue.UsernameNotProvidedMessage), NavigationMessageType.Logon);
                return false;
            }
            if (string.IsNullOrEmpty(Password))
            {
                ProcessException(new Exception(TermValue.PasswordNotProvidedMessage), NavigationMessageType.Logon);
                return false;
            }
            if (GeoLocationProvider.MockProviderEnabled)
            {
                ProcessException(new Exception(TermValue.MockProviderEnabledMessage), NavigationMessageType.Logon);
                return false;
            }
            return true;
        }

        /// <summary>
        /// These setters raise PropertyChanged on every assignment, even when the value is the
        /// same.
        /// </summary>
        public string AccountKey
        {
            get { return _accountKey; }
            set
            {
                _accountKey = value;
                RaisePropertyChanged(() => AccountKey);
            }
        }

        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
                RaisePropertyChanged(() => Username);
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        public string Url
        {
            get { return _url; }
            set
            {
                _url = value;
                RaisePropertyChanged(() => Url);
            }
        }

        #endregion

        #region Clear Public Properties

        public ICommand PerformClear => CreateCommand(ExecuteClear, () => CanExecuteClear);

        /// <summary>
        /// Derived from AccountKey, which does not raise this notification itself. Any code that
        /// changes AccountKey must raise AccountKeyEmpty too, as ExecuteClear, Refresh and the
        /// success handlers do.
        /// </summary>
        public bool AccountKeyEmpty => string.IsNullOrEmpty(AccountKey);

        /// <summary>
        /// Clears the form and the saved last prefix, key and username, so a new instance of this
        /// view model also starts empty.
        /// </summary>
        public void ExecuteClear()
        {
            ResetAllLogonValues();

            ConfigurationService.LastAccountKeyPrefix = string.Empty;
            ConfigurationService.LastAccountKey = string.Empty;
            ConfigurationService.LastUsername = string.Empty;

            RaisePropertyChanged(() => AccountKeyEmpty);
        }

        /// <summary>
        /// Clears the visible password, and the username too unless RememberMe is on. The values
        /// are saved first and written back into ModelService.Logon, so the active session keeps
        /// its credentials after the form is wiped.
        /// </summary>
        public void ExecuteInitialClear()
        {
            var username = Username;
            var password = Password;

            if (RememberMe)
            {
                Password = string.Empty;
                RaisePropertyChanged(() => Password);
            }
            else
            {
                Username = string.Empty;
                Password = string.Empty;
            }

            if (ModelService.Logon != null)
            {
                ModelService.Logon.Username = username;
                ModelService.Logon.Password = password;
            }
        }
        /// <summary>
        /// Re-raises the form bindings and the image-capture availability, whose inputs come from
        /// ClientDevice and ConfigurationService and cannot notify this view model.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged(() => Username);
            RaisePropertyChanged(() => Password);
            RaisePropertyChanged(() => AccountKey);
            RaisePropertyChanged(() => AccountKeyEmpty);
            RaisePropertyChanged(() => CanExecuteImageCapture);
        }
        #endregion

        #region IBackCapture

        /// <summary>
        /// Going back only re-raises the account key bindings; nothing is cleared or changed.
        /// </summary>
        public override void ExecuteBack()
        {
            RaisePropertyChanged(() => AccountKey);
            RaisePropertyChanged(() => AccountKeyEmpty);
        }

        #endregion

        #region ClearCommandText

        public string ClearCommandText => TermValue.ClearCommandText;

        #endregion

        #region LogonCommandText

        public string LogonCommandText => TermValue.LogonCommandText;

        #endregion

        #region ViewTandCCommand Properties

        public string ViewTandCCommandImage => Images.CommandImage.ViewTandC;

        #endregion

        #region LogonCommand Properties

        public string LogonCommandImage => Images.CommandImage.Logon;

        #endregion

        #region Clear Image Properties

        public string ClearCommandImage => Images.CommandImage.Clear;

        #endregion

        #region Account Key Properties

        public string AccountKeyPlaceholder => TermValue.AccountKeyPlaceholder;

        #endregion

        #region Username Properties

        public string UsernamePlaceholder => TermValue.UsernamePlaceholder;

        #endregion

        #region Password Properties

        public string PasswordPlaceholder => TermValue.PasswordPlaceholder;

        #endregion

        #region LogonHelpText

        public string LogonHelpText => TermValue.LogonHelpText;

        #endregion

        #region RememberMe Properties

        /// <summary>
        /// Stored in ConfigurationService, so the choice outlives this view model. The setter
        /// writes and notifies only on a real change.
        /// </summary>
        public bool RememberMe
        {
            get
            {
                return ConfigurationService.RememberMe;
            }
            set
            {
                if (value != ConfigurationService.RememberMe)
                {
                    ConfigurationService.RememberMe = value;
                    RaisePropertyChanged(() => RememberMe);
                }
            }
        }

        public string RememberMePlaceholder => TermValue.RememberMePlaceholder;

        #endregion

        #region ViewTitle

        public string ViewTitle => TermValue.LogonViewTitle;

        #endregion

        #region TandCText

        public string TandCText => TermValue.TandCText;

        #endregion

        #region IIsPortraitHandler Implementation

        /// <summary>
        /// Notifies only on a real change, unlike the form field setters.
        /// </summary>
        public bool IsPortrait
        {
            get { return _isPortrait; }
            set
            {
                if (_isPortrait != value)
                {
                    _isPortrait = value;
                    RaisePropertyChanged("IsPortrait");
                }
            }
        }

        #endregion

        #region PushRegistrationId

        public string PushRegistrationId => ClientDevice.PushRegistrationId;
        #endregion

        #region DeviceInfo Public Properties

        public ICommand PerformDeviceInfo => CreateCommand(ExecuteDeviceInfo, () => CanExecuteDeviceInfo);
        public bool CanExecuteDeviceInfo => true;

        public void ExecuteDeviceInfo()
        {
            SendNavigationMessage(NavigationMessageType.DeviceInfo);
        }
        #endregion

        #region DeviceInfoCommandText

        public string DeviceInfoCommandText => TermValue.DeviceInfoCommandText;

        #endregion

        #region DeviceInfoCommandImage

        public string DeviceInfoCommandImage => Images.CommandImage.DeviceInfo;

        #endregion

        #region ViewTandC Public Properties
        public bool CanExecuteViewTandC => true;

        public ICommand PerformViewTandC => CreateCommand(ExecuteViewTandC, () => CanExecuteViewTandC);

        public void ExecuteViewTandC()
        {
            // Builds a Uri from the terms link text; a link that is not a valid absolute URI makes
            // the Uri constructor throw here.
            ClientDevice.OpenUri(new Uri(TermValue.TandCLink));
        }
        #endregion

        #region ViewTandCCommandText

        public string ViewTandCCommandText => TermValue.ViewTandCCommandText;

        #endregion

        #region INfcResultHandler

        /// <summary>
        /// Reads a Logon from the NFC payload. When account key, username and password are all
        /// present, it fills the form and starts ExecuteLogon; anything less shows the scan-tag
        /// error. Exceptions here are only tagged, and no alert is shown.
        /// </summary>
        public void HandleNfcResult(NfcResult nfcResult)
        {
            try
            {
                var logon = PayloadService.GetLogon(nfcResult.Payload);
                if (logon != null)
                {
                    if (!string.IsNullOrEmpty(logon.AccountKey) && !string.IsNullOrEmpty(logon.Username) && !string.IsNullOrEmpty(logon.Password))
                    {
                        AccountKey = logon.AccountKey;
                        Username = logon.Username;
                        Password = logon.Password;
                        ExecuteLogon();
                    }
                    else
                    {
                        SendErrorAlertMessage(TermValue.ScanLogonTagTitle, TermValue.ScanLogonTagMessage);
                    }
                }
                else
                {
                    SendErrorAlertMessage(TermValue.ScanLogonTagTitle, TermValue.ScanLogonTagMessage);
                }
            }
            catch (Exception exception)
            {
                exception.Tag();
            }
        }

        #endregion

        #region IAppStoreServiceInvoker

        public void InvokeAppStoreService()
        {
            try
            {
                using (new StopwatchWrapper("InvokeAppStoreService"))
                {
                }
            }
            catch (Exception exception)
            {
                exception.Tag();
            }
        }

        #endregion

        #region IStartCommander

        public ICommand PerformStart => CreateCommand(ExecuteStart, () => CanExecuteStart);
        /// <summary>
        /// Enabled only on iOS devices that have NFC, and only while ShowButtons is true.
        /// </summary>
        public bool CanExecuteStart => ShowButtons && ClientDevice.OS == OS.iOS && NfcProvider.HasNfc;

        /// <summary>
        /// Starts an NFC scan; failures to start are tagged and nothing more.
        /// </summary>
        public async void ExecuteStart()
        {
            try
            {
                await NfcReader.ScanAsync();
            }
            catch (Exception exception)
            {
                exception.Tag();
            }
        }

        #endregion

        #region StartCommandText

        public string StartCommandText => TermValue.StartCommandText;

        #endregion

        #region StartCommandImage

        public string StartCommandImage => Images.CommandImage.Start;

        #endregion

        /// <summary>
        /// After the base start handling, warns when secure storage could not be created. The
        /// alert's action clears the application cache.
        /// </summary>
        protected override void ProcessOnStart(MessageResponse messageResponse)
        {
            base.ProcessOnStart(messageResponse);

            if (!ModelService.SecureStorageServiceCreated)
            {
                SendAlertMessage(TermValue.SecureStorageServiceNotCreatedTitle, TermValue.SecureStorageServiceNotCreatedMessage,
                () => { ApplicationCacheService.ClearApplicationCache(); }, null);
            }

        }

        #region IImageCaptureCommander Implementation

        public ICommand PerformImageCapture => CreateCommand(ExecuteImageCapture, () => CanExecuteImageCapture);
        /// <summary>
        /// Facial logon is offered only on Android, and only when the configuration allows it.
        /// </summary>
        public bool CanExecuteImageCapture => ClientDevice.OS == OS.Android && ConfigurationService.AllowFacialLogon;
        /// <summary>
        /// Opens the capture screen only if camera permission is granted. The message and colour
        /// are set on the same view model instance after the navigation message is sent.
        /// </summary>
        public async void ExecuteImageCapture()
        {
            if (await PermissionRequester.RequestCameraPermission())
            {
                var liveCamHelperViewModel = new ImageCaptureViewModel(AggregateService, this) { LiveCamHelperMode = LiveCamHelperMode.Logon };
                SendNavigationMessage(NavigationMessageType.ImageCapture, liveCamHelperViewModel);
                liveCamHelperViewModel.Message = TermValue.FaceReadyMessage;
                liveCamHelperViewModel.BackgroundColor = TermValue.FaceReadyColor;
            }
        }
        public string ImageCaptureCommandText => TermValue.ImageCaptureCommandText;
        public string ImageCaptureCommandImage => Images.CommandImage.ImageCapture;
        #endregion

        #region IDeviceLocationLinkedCommander

        public ICommand PerformDeviceLocationLinked => CreateCommand(ExecuteDeviceLocationLinked, () => CanExecuteDeviceLocationLinked);

        public bool CanExecuteDeviceLocationLinked => true;

        public void ExecuteDeviceLocationLinked()
        {
            // Shows the linked location name after the message text; when none is set, the text
            // after the colon is empty.
            SendAlertMessage(TermValue.DeviceLocationLinkedTitle, $"{TermValue.DeviceLocationLinkedMessage} : {DeviceLocationLinkedLocationText}", NotificationType.NotSet, null);
        }

        public string DeviceLocationLinkedCommandText => TermValue.DeviceLocationLinkedCommandText;

        public string DeviceLocationLinkedCommandImage => Images.CommandImage.DeviceLocationLinked;

        public string DeviceLocationLinkedLocationText
        {
            get
            {
                return _deviceLocationLinkedLocationText;
            }
            set
            {
                // Notifies only on a real change, so the many writes of an empty string on success
                // paths cost nothing after the first one.
                if (_deviceLocationLinkedLocationText != value)
                {
                    _deviceLocationLinkedLocationText = value;
                    RaisePropertyChanged("DeviceLocationLinkedLocationText");
                }
            }
        }
        #endregion

        #region IScanCommander

        #region IScanCommander Public Properties

        /// <summary>
        /// Optional hooks set by outside code. The message hook takes the message info and a
        /// continuation it must invoke for the clear-and-show-location step to run. The other two
        /// run after the task-list logon and home navigation respectively.
        /// </summary>
        public System.Action<MangoModel.ProceedToMessageInfo, Action> PostPerformMessageAction { get; set; }

        public System.Action PostPerformSuccessfulLogonAction { get; set; }

        public System.Action PostPerformSuccessfulHomeAction { get; set; }

        /// <summary>
        /// The scan command's CanExecute ignores the barcode argument and always uses
        /// CanExecuteScan.
        /// </summary>
        public ICommand PerformScan => this.CreatePerformScanCommand<ScanResult>(ExecuteScan, barcode => CanExecuteScan);

        public bool CanExecuteScan => true;

        /// <summary>
        /// With no scan result passed in, it starts a scan through ScannerService. The scan is
        /// tagged in analytics before the barcode is checked, and an empty barcode is ignored
        /// without an alert. A barcode that yields no Logon shows the scan-tag error.
        /// </summary>
        public async void ExecuteScan(ScanResult scanResult)
        {
            if (scanResult == null)
            {
                scanResult = await ScannerService.Scan();
            }
            if (scanResult != null)
            {
                AnalyticsService.TagEvent("Logon barcode scanned", true);

                if (!string.IsNullOrEmpty(scanResult.Barcode))
                {
                    var logon = PayloadService.GetLogon(scanResult.Barcode);
                    if (logon != null)
                    {
                        ProcessLogon(logon);
                    }
                    else
                    {
                        SendErrorAlertMessage(TermValue.ScanLogonTagTitle, TermValue.ScanLogonTagMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the NFC path: logon starts only when all three credentials are present, and
        /// exceptions are only tagged.
        /// </summary>
        void ProcessLogon(Logon logon)
        {
            try
            {
                if (!string.IsNullOrEmpty(logon.AccountKey) && !string.IsNullOrEmpty(logon.Username) && !string.IsNullOrEmpty(logon.Password))
                {
                    AccountKey = logon.AccountKey;
                    Username = logon.Username;
                    Password = logon.Password;
                    ExecuteLogon();
                }
                else
                {
                    SendErrorAlertMessage(TermValue.ScanLogonTagTitle, TermValue.ScanLogonTagMessage);
                }
            }
            catch (Exception exception)
            {
                exception.Tag();
            }
        }

        #endregion

        #region IScanCommander Public Text Properties

        public string ScanCommandText => TermValue.ScanCommandText;

        #endregion

        #region IScanCommander Public Image Properties

        /// <summary>
        /// Because CanExecuteScan is constant true, this always returns the enabled scan image.
        /// </summary>
        public string ScanCommandImage => CanExecuteScan ? Images.CommandImage.Scan : Images.CommandImage.ScanDisabled;

        #endregion
        #endregion
        #region IScanCommander Not Used

        public ICommand PerformManualEntry { get; set; }

        public bool CanExecuteManualEntry { get; set; }

        #endregion
    }
}
