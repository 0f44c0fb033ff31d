/*
 * Drives a tag-writing screen whose behaviour depends on TagWriterMode: Logon, Checkpoint or
 * Erase. In Logon mode the typed account key, username and password become a payload handed to
 * NfcWriter. In Checkpoint mode the customer and checkpoint codes are first looked up through
 * WebService, and the returned checkpoint becomes the payload. A scanned barcode can supply either
 * payload instead. Once a payload is handed over, ReadyToWriteTag turns true, which locks the
 * input commands and enables Cancel. HandleNfcResult then reports the outcome and passes Reset to
 * the alert, and Reset sends a Preload message that restores the codes from the last saved
 * checkpoint.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;

namespace Quavilix.Sorbet.ViewModel
{
	public class WriteTagViewModel : ExtendedViewModelBase, IDoneCommander, INfcResultHandler, IBackHandler, IValidateCommander, IResettable, ICancelCommander, IViewTitleProvider, IScanCommander
	{
		private string _accountKey;
		private string _username;
		private string _password;
		/// <summary>
		/// Backing value for ReadyToWriteTag; the getter ignores it in Erase mode.
		/// </summary>
		private bool _readyToWriteTag;
		private string _customerCode;
		private string _checkpointCode;
		private CheckPoint _currentCheckPoint;
		private bool _makeReadOnly;

		public WriteTagViewModel(IAggregateService aggregateService) : base(aggregateService)
		{	
			// Reset sends this same Preload message, so every reset also refills the codes from
			// the last saved checkpoint.
			Messenger.Register<MessageResponse>(this, ActionMessageType.Preload, PreloadCheckpoint);
		}

		private void PreloadCheckpoint(MessageResponse messageResponse)
		{
			// Nothing is restored until SaveLastCheckpointDetail has stored a checkpoint; until
			// then the current codes stay as they are.
			if (ModelService.LastTagWriterCheckpoint != null)
			{
				CustomerCode = ModelService.LastTagWriterCheckpoint.CustomerCode;
				CheckpointCode = ModelService.LastTagWriterCheckpoint.CheckPointCode;
			}
		}
		#region

		public ICommand PerformDone => CreateCommand(ExecuteDone,() => CanExecuteDone);

        public bool CanExecuteDone
        {
            get
            {
                // Done is only usable in Logon mode before a payload is queued; in Checkpoint mode
                // the write is started through Validate instead.
                if (TagWriterMode == TagWriterMode.Logon)
                {
                    return !ReadyToWriteTag;
                }

                return false;
            }
        }

        public void ExecuteDone()
        {
            switch (TagWriterMode)
            {
                case TagWriterMode.Logon:

                    // Each of the three credentials must be non-empty; otherwise an alert is shown
                    // and ReadyToWriteTag stays false, so the user can correct the fields.
                    if (!string.IsNullOrEmpty(AccountKey) && !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password))
                    {
                        var logon = new Logon()
                        {
                            AccountKey = AccountKey,
                            Username = Username,
                            Password = Password
                        };

                        var payload = PayloadService.GetPayload(logon);
                        // The type string differs per payload kind ("log" here, "chk" for
                        // checkpoints), and MakeReadOnly is read at this moment, so toggling it
                        // afterwards does not change this payload.
                        NfcWriter.ProcessPayload(payload, "com.quavilix.smarttask:log",MakeReadOnly);
                        // Setting this locks Done, Validate and Scan and enables Cancel through
                        // the notifications in the ReadyToWriteTag setter.
                        ReadyToWriteTag = true;
                    }
                    else
                    {
                       SendErrorAlertMessage(TermValue.TagWriterLogonProvideAllDetailsTitle, TermValue.TagWriterLogonProvideAllDetailsMessage);
                    }

                    break;

                case TagWriterMode.Checkpoint:

                    // CurrentCheckpoint is set by ExecuteValidate from the server response just
                    // before it calls this method, so the tag holds server data rather than the
                    // typed codes.
                    if (CurrentCheckpoint != null)
                    {
                        var checkpointTag = new CheckpointTag()
                        {
                            Code = CurrentCheckpoint.CheckPointCode,
                            Text = CurrentCheckpoint.OnSiteInfoText,
                            Uri = CurrentCheckpoint.OnSiteInfoUrl
                       
                        };

                        var payload = PayloadService.GetPayload(checkpointTag);
                        NfcWriter.ProcessPayload(payload, "com.quavilix.smarttask:chk",MakeReadOnly);
                        ReadyToWriteTag = true;
                    }
                    else
                    {
                        SendErrorAlertMessage(TermValue.TagWriterCheckpointProvideAllDetailsTitle, TermValue.TagWriterCheckpointProvideAllDetailsMessage);
                    }

                    break;
            }
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public string DoneCommandText => TermValue.DoneCommandText;

		public string DoneCommandImage => CommandImage.Done;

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

		public string AccountKeyPlaceholder => TermValue.AccountKeyPlaceholder;

		public string UsernamePlaceholder => TermValue.UsernamePlaceholder;

		public string PasswordPlaceholder => TermValue.PasswordPlaceholder;

		#endregion

		/// <summary>
		/// An auto-property, so setting it raises no change notification of its own.
		/// </summary>
		public TagWriterMode TagWriterMode { get; set; }

		public string WriteTagTitle
		{
			get
			{
				switch (TagWriterMode)
				{
					case TagWriterMode.Logon:
						return TermValue.WriteTagTitleLogon;
					
					case TagWriterMode.Checkpoint:
						return TermValue.WriteTagTitleCheckpoint;

					case TagWriterMode.Erase:
						return TermValue.WriteTagTitleErase;

					default:
						return TermValue.WriteTagTitle;
				}
			}
		}

		public string EraseTagInstructionsText => TermValue.EraseTagInstructionsText;

		/// <summary>
		/// Example: in Checkpoint mode the result is CheckpointValidInfoText, two newlines, then
		/// WriteTagInstructionsText; in every other mode it is only WriteTagInstructionsText.
		/// </summary>
		public string WriteTagInstructionsText
		{
			get
			{
				var dialogInstructions = new StringBuilder();

				if (TagWriterMode == TagWriterMode.Checkpoint)
				{
					dialogInstructions.Append(TermValue.CheckpointValidInfoText);
					dialogInstructions.Append(Environment.NewLine);
					dialogInstructions.Append(Environment.NewLine);
				}

				dialogInstructions.Append(TermValue.WriteTagInstructionsText);

				return dialogInstructions.ToString();
			}
		}

		/// <summary>
		/// The mode is chosen before the status, so the same status gets mode-specific messages.
		/// Every branch passes Reset to the alert, and a mode outside the three cases does nothing.
		/// </summary>
		public void HandleNfcResult(NfcResult nfcResult)
		{
			switch (TagWriterMode)
			{
				case TagWriterMode.Logon:

					switch (nfcResult.Status)
					{
						case NfcResultStatus.Success:
						   
							SendAlertMessage(nfcResult.Status.ToString(),TermValue.TagWriteSuccessMessage,Reset);

							break;

						case NfcResultStatus.ReadOnlyTagDiscovered:
							SendErrorAlertMessage(TermValue.TagWriterModeLogonReadOnlyTagDiscoveredTitle,TermValue.TagWriterModeLogonReadOnlyTagDiscoveredMessage,Reset);
							break;

						default:
							SendErrorAlertMessage(TermValue.TagWriterModeLogonFailureTitle,TermValue.TagWriterModeLogonFailureMessage,Reset);
							break;
					}
					break;

				case TagWriterMode.Checkpoint:

                    // Runs for every status, including failures and read-only tags, so the next
                    // Preload restores these codes whatever the outcome.
                    SaveLastCheckpointDetail();

					switch (nfcResult.Status)
					{
						case NfcResultStatus.Success:
							
							SendAlertMessage(nfcResult.Status.ToString(),TermValue.TagWriteSuccessMessage,Reset);
							break;

						case NfcResultStatus.ReadOnlyTagDiscovered:
							SendErrorAlertMessage(TermValue.TagWriterModeCheckpointReadOnlyTagDiscoveredTitle,TermValue.TagWriterModeCheckpointReadOnlyTagDiscoveredMessage,Reset);
							break;

						default:
							SendErrorAlertMessage(TermValue.TagWriterModeCheckpointFailureTitle,TermValue.TagWriterModeCheckpointFailureMessage,Reset);
							break;
					}
					break;

				case TagWriterMode.Erase:

					switch (nfcResult.Status)
					{
						case NfcResultStatus.Success:
							
							SendAlertMessage(nfcResult.Status.ToString(),TermValue.TagEraseSuccessMessage,Reset);

							break;

						case NfcResultStatus.ReadOnlyTagDiscovered:
							SendErrorAlertMessage(TermValue.TagWriterModeEraseReadOnlyTagDiscoveredTitle,TermValue.TagWriterModeEraseReadOnlyTagDiscoveredMessage,Reset);
							break;

						default:
							// Unmatched statuses in Erase mode show the status name as both title
							// and message.
							SendAlertMessage(nfcResult.Status.ToString(),nfcResult.Status.ToString(),Reset);
							break;
					}
					break;
			}
		}

        private void SaveLastCheckpointDetail()
        {
            // Stores the typed CustomerCode and CheckpointCode, not the values inside
            // CurrentCheckpoint.
            ModelService.Process(new TagWriterCheckpoint{CheckPointCode = CheckpointCode,CustomerCode = CustomerCode});
        }

        public void HandleBack()
        {
            // Reset runs before the provider is switched back to Read mode.
            Reset();
            SetNfcMode(NfcMode.Read);
        }

        private void SetNfcMode(NfcMode nfcMode)
        {
            NfcProvider.NfcMode = nfcMode;
        }

        public bool ReadyToWriteTag
		{
			get
			{
                //NOTE: CAREFUL when modify this condition. Reason: This is the link for when user performs an "Erase" : the Scan area on the UI will have to be disabled.
                if (TagWriterMode == TagWriterMode.Erase)
				{
					return true;
				}
                
                return _readyToWriteTag;
			}
			set
			{
				// Notifies only on a real change. Every property that depends on ReadyToWriteTag
				// is raised here, so a new dependent property must be added to this list or bound
				// views will not refresh it.
				if (value != _readyToWriteTag)
				{
					_readyToWriteTag = value;
					RaisePropertyChanged("ReadyToWriteTag");
					RaisePropertyChanged(() => CanExecuteDone);
					RaisePropertyChanged(() => CanExecuteValidate);
					RaisePropertyChanged(() => PerformCancel);
					RaisePropertyChanged(() => CanExecuteCancel);
                    RaisePropertyChanged(() => CanMakeReadOnly);
                    RaisePropertyChanged(() => PerformScan);
                    RaisePropertyChanged(() => CanExecuteScan);
                }
			}
		}

		#region Validate

		public ICommand PerformValidate => CreateCommand(ExecuteValidate, () => CanExecuteValidate);

        public bool CanExecuteValidate
        {
            get
            {
                // Validate is offered only in Checkpoint mode and only before a payload is queued.
                if (TagWriterMode == TagWriterMode.Checkpoint)
                {
                    return !ReadyToWriteTag;
                }

                return false;
            }
        }

        /// <summary>
        /// async void, so nothing awaits it; any exception, including from the web request, is
        /// caught and passed to exception.Tag instead of reaching the caller.
        /// </summary>
        public async void ExecuteValidate()
        {
	        try
	        {
		        if (!string.IsNullOrEmpty(CustomerCode) && !string.IsNullOrEmpty(CheckpointCode))
		        {
			        // The lookup uses the credentials held in ModelService.Logon along with the
			        // two typed codes.
			        var response = await WebService.RequestCheckpoint(ModelService.Logon,CustomerCode, CheckpointCode);

			        //Handle server response for invalid checkpoint
			        if (response.Data?.Tasking?.CheckPoints != null)
			        {
				        // Only the first returned checkpoint is used, and ExecuteDone is called at
				        // once, so a successful lookup immediately queues the checkpoint payload.
				        if (response.Data.Tasking.CheckPoints.Count > 0)
				        {
					        CurrentCheckpoint = response.Data.Tasking.CheckPoints.FirstOrDefault();

					        ExecuteDone();
				        }
				        else
				        {
					        SendAlertMessage(NavigationMessageType.WriteTag, TermValue.GenericErrorTitle, TermValue.InvalidCheckpointMessage);
				        }
			        }
			        else
			        {
				        // A missing Data, Tasking or CheckPoints gives the same invalid-checkpoint
				        // alert as an empty list.
				        SendAlertMessage(NavigationMessageType.WriteTag, TermValue.GenericErrorTitle, TermValue.InvalidCheckpointMessage);
			        }
		        }
		        else
		        {
			        SendErrorAlertMessage(TermValue.TagWriterCheckpointProvideAllDetailsTitle, TermValue.TagWriterCheckpointProvideAllDetailsMessage);
		        }
			}
			catch (Exception exception)
	        {
		        exception.Tag(nameof(ExecuteValidate));
	        }
        }

		public string ValidateCommandText => TermValue.ValidateCommandText;

		public string ValidateCommandImage => CommandImage.Done;

		public string CustomerCode
		{
			get { return _customerCode; }
			set
			{
				// Preload also sets this, and the equality check avoids raising a change when the
				// restored value matches.
				if (value != _customerCode)
				{
					_customerCode = value;
					RaisePropertyChanged("CustomerCode");
				}
			}
		}

		public string CheckpointCode
		{
			get { return _checkpointCode; }
			set
			{
				if (value != _checkpointCode)
				{
					_checkpointCode = value;
					RaisePropertyChanged("CheckpointCode");
				}
			}
		}

		public string CustomerCodePlaceholder => TermValue.CustomerCodePlaceholder;

		public string CheckpointCodePlaceholder => TermValue.CheckpointCodePlaceholder;

		public CheckPoint CurrentCheckpoint
		{
			get { return _currentCheckPoint; }
			set
			{
                // Raises PerformDone rather than CanExecuteDone when the checkpoint changes.
                if (value != _currentCheckPoint)
                {
                    _currentCheckPoint = value;
                    RaisePropertyChanged(() => PerformDone);
                }
            }
        }
        #endregion
        /// <summary>
        /// The typed credentials and the checkpoint are cleared, but CustomerCode and
        /// CheckpointCode are not; they are only replaced if the Preload handler finds a saved
        /// checkpoint. ReadyToWriteTag going false re-enables the input commands, and the queued
        /// payload and the read-only choice are then dropped.
        /// </summary>
        public void Reset()
		{
			CurrentCheckpoint = null;
			AccountKey = string.Empty;
			Username = string.Empty;
			Password = string.Empty;

            this.SendActionMessage<WriteTagViewModel>(ActionMessageType.Preload);

			ReadyToWriteTag = false;
            NfcWriter.ResetPayload();
            MakeReadOnly = false;
		}

        #region Cancel
        public ICommand PerformCancel => CreateCommand(ExecuteCancel, () => CanExecuteCancel);

        public bool CanExecuteCancel
        {
            get
            {
                // Cancel exists only while a payload waits for a tag; in Erase mode
                // ReadyToWriteTag is always true, so the mode is excluded explicitly.
                return ReadyToWriteTag && TagWriterMode != TagWriterMode.Erase ;
            }
        }

        public void ExecuteCancel()
		{
			Reset();
		}

		public string CancelCommandText => TermValue.CancelCommandText;

        public string CancelCommandImage => CommandImage.Cancel;

        #endregion

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public bool ShowDone => ShowButtons && CanExecuteDone;

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public bool ShowValidate => ShowButtons && CanExecuteValidate;

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		public bool ShowCancel => ShowButtons && CanExecuteCancel;

		public string ViewTitle
		{
			get
			{
				switch (TagWriterMode)
				{
					case TagWriterMode.Logon:
						return TermValue.WriteTagViewTitleLogon;

					case TagWriterMode.Checkpoint:
						return TermValue.WriteTagViewTitleCheckpoint;

					case TagWriterMode.Erase:
						return TermValue.WriteTagViewTitleErase;

					default:
						return TermValue.WriteTagViewTitle;
				}

			}
		}

        #region MakeReadOnly
        /// <summary>
        /// Read only when a payload is handed to NfcWriter; Reset sets it back to false.
        /// </summary>
        public bool MakeReadOnly
        {
            get { return _makeReadOnly; }
            set
            {
                _makeReadOnly = value;
                RaisePropertyChanged(() => MakeReadOnly);
            }
        }

        public string MakeReadOnlyPlaceholder => TermValue.MakeReadOnlyPlaceholder;

        public bool CanMakeReadOnly
        {
            get
            {
                // False on iOS and Windows8, true on every other OS value.
                switch (ClientDevice.OS)
                {
                    case OS.iOS:
                    case OS.Windows8:
                        return false;
                }

                return true;
            }
        }
        #endregion

        #region Scan	
        public ICommand PerformScan => this.CreatePerformScanCommand<ScanResult>(ExecuteScan, barcode => CanExecuteScan );

        /// <summary>
        /// Scanning is blocked in Erase mode and while a payload is queued, matching the Scan area
        /// being disabled for Erase.
        /// </summary>
        public bool CanExecuteScan => TagWriterMode != TagWriterMode.Erase && !ReadyToWriteTag;

        public async void ExecuteScan(ScanResult scanResult)
		{
			// A null argument means no barcode came with the command, so the scanner is opened
			// here; if it still returns null nothing happens.
			if (scanResult == null)
			{
				scanResult = await ScannerService.Scan();
			}

			if (scanResult != null)
			{
                AnalyticsService.TagEvent(nameof(ExecuteScan));

                if (!string.IsNullOrEmpty(scanResult.Barcode))
                {
                    // The barcode is parsed both ways; a logon result wins over a checkpoint
                    // result, and the current TagWriterMode is not checked, so either kind can be
                    // queued from either mode.
                    var logon = PayloadService.GetLogon(scanResult.Barcode);
                    var checkpointTag = PayloadService.GetCheckpointTag(scanResult.Barcode);

                    if (logon != null)
                    {
                        ProcessLogon(logon);
                    }
                    else if (checkpointTag != null)
                    {
                        ProcessCheckpointTag(checkpointTag);
                    }
                    else
                    {
                        // A barcode that is neither kind only prompts the user to scan a
                        // checkpoint tag.
                        SendAlertMessage(NavigationMessageType.WriteTag, TermValue.ScanCheckpointTagTitle, TermValue.ScanCheckpointTagPrompt);
                    }
                }
            }
		}

        private void ProcessLogon(Logon logon)
        {
            // Same steps as the Logon branch of ExecuteDone, but if building or handing over the
            // payload throws, the exception is tagged and ReadyToWriteTag stays false.
            try
            {
                var payload = PayloadService.GetPayload(logon);
                NfcWriter.ProcessPayload(payload, "com.quavilix.smarttask:log",MakeReadOnly); 
                ReadyToWriteTag = true;
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(ProcessLogon));
            }
        }

        private void ProcessCheckpointTag(CheckpointTag checkpointTag)
        {
            try
            {
                var payload = PayloadService.GetPayload(checkpointTag);
                NfcWriter.ProcessPayload(payload, "com.quavilix.smarttask:chk", MakeReadOnly);
                ReadyToWriteTag = true;
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(ProcessCheckpointTag));
            }
        }

        public string ScanCommandText => TermValue.ScanCommandText;

	    public string ScanCommandImage
	    {
	        get
	        {
	            // The image follows CanExecuteScan, showing the disabled icon in Erase mode or
	            // while a payload is queued.
	            if (CanExecuteScan)
	            {
	                return CommandImage.Scan;
	            }

	            return CommandImage.ScanDisabled;
	        }
	    }

        public ICommand PerformManualEntry { get; set; }

	    public bool CanExecuteManualEntry { get; set; }

        #endregion
    }
}
