/*
 * Signs a second user in on the device, either from a typed username and password or from an NFC
 * tag payload that fills the same fields and starts the same logon. ExecuteLogon validates the
 * form, builds a Logon through CreateLogon and splits the account key. It then either accepts a
 * logon already in the local database or, when connected, runs pre-authentication and then
 * authentication against the web service. Both success paths close the current shift item before
 * calling PerformSuccessfulLogon, which switches ModelService.Logon, tells the task list to reset
 * and refresh, navigates back and clears the credentials. Failures are reported through
 * ProcessException or ProcessWarning with the Logon navigation type.
 */
using System;
using System.Windows.Input;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System.Diagnostics;
// ReSharper disable ExplicitCallerInfoArgument

namespace Quavilix.Sorbet.ViewModel
{
    public class SecondaryLogonViewModel : 
        ExtendedViewModelBase, 
        ILogonCommander, 
        IValidator, 
        IIsPortraitHandler, 
        IClearCommander,
        INfcResultHandler,
        IBackHandler
    {
        private string _accountKey;
        private string _username;
        private string _password;
        private bool _isPortrait;
        private string _url = string.Empty;

        public SecondaryLogonViewModel(IAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        #region Logon Command

        /// <summary>
        /// The command is always enabled because CanExecuteLogon is fixed at true, so empty fields
        /// are caught by IsValid inside ExecuteLogon rather than by disabling the command.
        /// </summary>
        public ICommand PerformLogon => CreateCommand(ExecuteLogon, () => { return CanExecuteLogon; });
        public bool CanExecuteLogon => true; 
        /// <summary>
        /// Being async void, callers cannot await this method or observe its exceptions, so all
        /// errors are handled by the two catch blocks at its end.
        /// </summary>
        public async void ExecuteLogon()
        {
            try
            {
                Stopwatch s = new Stopwatch();
                s.Start();

                // IsValid reports the missing field itself, so this branch only returns; IsBusy
                // has not been set yet at this point.
                if (!IsValid())
                {
                    // required form fields are empty
                    return;
                }

                IsBusy = true;

                // CreateLogon also overwrites the AccountKey property with the key held by the
                // model service.
                var currentLogon = CreateLogon();

                var accountKey = currentLogon.AccountKey;
                // Removes every "TEST" from the upper-cased key, and the prefix is the upper-cased
                // original with the stripped key removed: "TestAbc" gives AccountKey "ABC" and
                // prefix "TEST", while "abc" gives "ABC" and an empty prefix.
                currentLogon.AccountKey = currentLogon.AccountKey.ToUpper().Replace("TEST", string.Empty);
                currentLogon.AccountKeyPrefix = accountKey.ToUpper().Replace(currentLogon.AccountKey.ToUpper(), string.Empty);

                // is this logon existing in the database
                if (ModelService.LogonExists(currentLogon))
                {
                    // Must run before PerformSuccessfulLogon, because it ends the shift item of
                    // ModelService.Logon, which still holds the previous user until
                    // PerformSuccessfulLogon replaces it.
                    UpdateShiftDataItemEndDate();
                    // perform successful logon
                    PerformSuccessfulLogon(currentLogon);
                    return;
                }

                // is there a connection
                if (ClientDevice.IsConnected)
                {
                    // set the web service soap url
                    WebService.SoapUrl = AccountKey.GetRedirectionUrl();

                    // set this is a secondary logon
                    ConfigurationService.IsSecondaryLogon = true;

                    // check the account key has been entered
                    if (!string.IsNullOrEmpty(currentLogon.AccountKey))
                    {
                        // pre-authenticate
                        Response preAuthenticateResponse = await WebService.PreAuthenticate(currentLogon);

                        // Authenticate is attempted only after PreAuthenticate succeeds; a failure
                        // at either step shows that response's message as a logon error.
                        if (preAuthenticateResponse.Success)
                        {
                            var authenticateResponse = await WebService.Authenticate(currentLogon);

                            // check is valid
                            if (authenticateResponse.Success)
                            {
                                // set the name
                                if (authenticateResponse.Data != null)
                                {
                                    // The name is copied only when the response carries a user;
                                    // otherwise Name is not assigned here.
                                    if (authenticateResponse.Data.User != null)
                                    {
                                        currentLogon.Name = authenticateResponse.Data.User.Name;
                                    }
                                }

                                // Same order as the local path: close the previous user's shift
                                // first, then switch the logon.
                                UpdateShiftDataItemEndDate();
                                // perform successful logon
                                PerformSuccessfulLogon(currentLogon);
                            }
                            else
                            {
                                // invalid logon
                                ProcessException(new Exception($"{authenticateResponse.Message}"), NavigationMessageType.Logon);
                            }
                        }
                        else
                        {
                            // invalid logon
                            ProcessException(new Exception($"{preAuthenticateResponse.Message}"), NavigationMessageType.Logon);
                        }
                    }
                    else
                    {
                        // No account key entered
                        ProcessWarning(new Exception(TermValue.InvalidLogonPrompt), NavigationMessageType.Logon);
                    }
                }
                else
                {
                    // no internet connection
                    ProcessWarning(new Exception(TermValue.InvalidLogonNoConnectionPrompt), NavigationMessageType.Logon);
                }
            }
            catch (ErrorException ex)
            {
                // ErrorException is passed on without the Logon navigation type that every other
                // exception gets below.
                ProcessException(ex);
            }
            catch (Exception ex)
            {
                ProcessException(ex, NavigationMessageType.Logon);
            }
        }

        /// <summary>
        /// Looks up the shift item of the logon currently held by ModelService and ends it now;
        /// when no item is found, nothing is saved.
        /// </summary>
        private void UpdateShiftDataItemEndDate()
        {
            // get the current shift data item
            var shiftDataItem = ModelService.GetShiftDataItem(ModelService.Logon.Id);

            // check the shift data item exists
            if (shiftDataItem != null)
            {
                // Replaces an open end such as DateTime.MaxValue, which ShiftDataItemViewModel
                // displays as ongoing, with the current local time.
                shiftDataItem.EndDateTime = DateTime.Now;

                ModelService.Update(shiftDataItem);
            }
        }

        public string LogonCommandText => TermValue.LogonCommandText;
        public string LogonCommandImage => CommandImage.Logon;

        void SetupTestData()
        {
        }

        #endregion

        #region Account Key

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged, as
        /// Username and Password also do.
        /// </summary>
        public string AccountKey
        {
            get => _accountKey;

            set
            {
                _accountKey = value;
                this.RaisePropertyChanged(() => AccountKey);
            }
        }

        #endregion

        #region Username

        public string Username
        {
            get => _username;

            set
            {
                _username = value;
                this.RaisePropertyChanged(() => Username);
            }
        }

        #endregion

        #region Password

        public string Password
        {
            get => _password;

            set
            {
                _password = value;
                this.RaisePropertyChanged(() => Password);
            }
        }

        #endregion

        #region Valid

        public bool IsValidCompleted { get; set; }

        /// <summary>
        /// Checks the username before the password and reports only the first one that is null or
        /// empty; the account key is not checked here but later in ExecuteLogon.
        /// </summary>
        public bool IsValid()
        {
            // check the username has a value
            if (string.IsNullOrEmpty(Username))
            {
                ProcessException(new Exception(UsernameNotProvidedMessage), NavigationMessageType.Logon);
                return false;
            }

            // check the password has a value
            if (string.IsNullOrEmpty(Password))
            {
                ProcessException(new Exception(PasswordNotProvidedMessage), NavigationMessageType.Logon);
                return false;
            }

            return true;
        }

        public string AccountKeyNotProvidedMessage => TermValue.AccountKeyNotProvidedMessage;
        public string UsernameNotProvidedMessage => TermValue.UsernameNotProvidedMessage;
        public string PasswordNotProvidedMessage => TermValue.PasswordNotProvidedMessage;

        #endregion

        #region Perform Logon

        /// <summary>
        /// The account key always comes from ModelService.GetAccountKey and replaces whatever the
        /// AccountKey property held, including a key just set from an NFC tag; the username and
        /// password come from the bound properties as entered.
        /// </summary>
        Logon CreateLogon()
        {
            AccountKey = ModelService.GetAccountKey();

            return new Logon
            {
                AccountKey = AccountKey,
                Username = Username,
                Password = Password
            };
        }

        /// <summary>
        /// ModelService.Logon is set first because the analytics tag and the alert read it back.
        /// The task list is reset before it is refreshed, and navigation back happens before the
        /// alert. Only the username and password are cleared afterwards, so the account key stays
        /// in place.
        /// </summary>
        void PerformSuccessfulLogon(Logon logon)
        {
            ModelService.Logon = logon;

            // log analytics
            AnalyticsService.TagEvent($"Account : {ModelService.Logon.AccountKey} - {ModelService.Logon.Username}", ClientDevice.ToTagAttributes());

            // reset
            SendActionMessage<TaskListViewModel>(ActionMessageType.Reset);

            // refresh
            SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);

            // go back to previous view
            SendNavigationMessage(NavigationMessageType.GoBack);

            // alert
            SendAlertMessage
            (
                NavigationMessageType.SecondaryLogon,
                TermValue.SuccessfullyLogonTitle, 
                $"{ModelService.Logon.Name.Trim()} {TermValue.SuccessfullyLogonMessage}",
                NotificationType.NotSet
            );

            // reset to default
            Username = string.Empty;
            Password = string.Empty;

            IsBusy = false;
        }

        #endregion

        #region Orientation

        public bool IsPortrait
        {
            get => _isPortrait;

            set
            {
                // Unlike the credential properties, change notification is raised only when the
                // orientation actually changes.
                if (_isPortrait != value)
                {
                    _isPortrait = value;

                    RaisePropertyChanged("IsPortrait");
                }
            }
        }

        #endregion

        #region Clear Command

        public bool CanExecuteClear => true;

        /// <summary>
        /// Clears only the username and password; AccountKey is left as it is.
        /// </summary>
        public void ExecuteClear()
        {
            ResetAllLogonValues();
        }

        private void ResetAllLogonValues()
        {
            Username = string.Empty;
            Password = string.Empty;
        }

        public ICommand PerformClear => CreateCommand(ExecuteClear, () => { return CanExecuteClear; });

        public string ClearCommandImage => CommandImage.Clear;
        public string ClearCommandText => TermValue.ClearCommandText;

        public string UsernamePlaceholder => TermValue.UsernamePlaceholder;
        public string PasswordPlaceholder => TermValue.PasswordPlaceholder;

        #endregion

        #region NFC

        /// <summary>
        /// Reads a logon from the tag payload and, only when the account key, username and password
        /// are all non-empty, copies them into the form and runs the same ExecuteLogon used by the
        /// button. A missing logon or any empty field shows the scan-tag error alert instead.
        /// </summary>
        public void HandleNfcResult(NfcResult nfcResult)
        {
            try
            {
                var currentLogon = PayloadService.GetLogon(nfcResult.Payload);

                if (currentLogon != null)
                {
                   
                    // check all the information is available
                    if (
                        !string.IsNullOrEmpty(currentLogon.AccountKey) && 
                        !string.IsNullOrEmpty(currentLogon.Username) && 
                        !string.IsNullOrEmpty(currentLogon.Password)
                        )
                    {
                        AccountKey = currentLogon.AccountKey;
                        Username = currentLogon.Username;
                        Password = currentLogon.Password;

                        // ExecuteLogon is async void, so this call returns at its first await, and
                        // its errors are handled inside it rather than by the catch here.
                        ExecuteLogon();
                    }
                    else
                    {
                        // invalid login (not enough detail)
                        SendErrorAlertMessage(TermValue.ScanLogonTagTitle, TermValue.ScanLogonTagMessage, null);
                    }
                }
                else
                {
                    // invalid logon tag
                    SendErrorAlertMessage(TermValue.ScanLogonTagTitle, TermValue.ScanLogonTagMessage, null);
                }
            }
            catch (Exception ex)
            {
                // Errors from reading the payload are only tagged; no alert is shown to the user.
                ex.Tag("HandleNfcResult");
            }
        }

        #endregion

        #region IBackHandler

        /// <summary>
        /// Going back from this view asks the task list to refresh.
        /// </summary>
        public void HandleBack()
        {
            SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
        }
        #endregion
    }
}
