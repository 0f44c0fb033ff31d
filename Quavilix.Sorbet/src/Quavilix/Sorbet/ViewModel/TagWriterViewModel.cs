/*
 * Drives the NFC tag writer screen. Three commands switch the shared NfcProvider to write or erase
 * mode and navigate to a new WriteTagViewModel in logon, checkpoint or erase mode, and a fourth
 * starts a scan. Scan results are parsed as a logon or checkpoint payload and shown as text;
 * payloads that match neither raise an alert. Reset and back restore read mode and clear the text,
 * so the provider does not stay in write or erase mode after the screen is left.
 */
using System;
using System.Text;
using System.Windows.Input;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;


namespace Quavilix.Sorbet.ViewModel
{
    public class TagWriterViewModel : ExtendedViewModelBase, ICreateLogonTagCommander, ICreateCheckpointTagCommander, IEraseTagCommander, INfcResultHandler, IResettable, IBackHandler, IViewTitleProvider, IStartCommander
    {
        #region Members
        private string _tagInfoText;
        #endregion

        #region Constructors
        public TagWriterViewModel(IAggregateService aggregateService) : base(aggregateService)
        {
        }
        #endregion

        #region Commands

        public ICommand PerformCreateLogonTag
        {
            get
            {
                return CreateCommand(ExecuteCreateLogonTag, () => CanExecuteCreateLogonTag);
            }
        }

        public bool CanExecuteCreateLogonTag
        {
            get { return true; }
        }

        public void ExecuteCreateLogonTag()
        {
            // A fresh write view model is created for each request, with its mode set before
            // navigation.
            var writeTagViewModel = new WriteTagViewModel(AggregateService)
            {
                TagWriterMode = TagWriterMode.Logon
            };

            // The provider mode is switched before navigating, so the write screen starts in write
            // mode.
            SetNfcMode(NfcMode.Write);
            SendNavigationMessage(NavigationMessageType.WriteTag, writeTagViewModel);


           
            // The previous scan details are cleared so that they are not shown when the user
            // returns.
            TagInfoText = string.Empty;
        }

        public string CreateLogonTagCommandText
        {
            get { return TermValue.CreateLogonTagCommandText; }
        }

        public string CreateLogonTagCommandImage
        {
            get { return Images.CommandImage.CreateLogonTag; }
        }


        public ICommand PerformCreateCheckpointTag
        {
            get
            {
                return CreateCommand(ExecuteCreateCheckpointTag, () => CanExecuteCreateCheckpointTag);
            }
        }

        public bool CanExecuteCreateCheckpointTag
        {
            get { return true; }
        }

        public void ExecuteCreateCheckpointTag()
        {
            var writeTagViewModel = new WriteTagViewModel(AggregateService)
            {
                TagWriterMode = TagWriterMode.Checkpoint
            };

            SetNfcMode(NfcMode.Write);
            SendNavigationMessage(NavigationMessageType.WriteTag, writeTagViewModel);


            // Only the checkpoint flow asks the write view model to preload, and it does so after
            // navigation has been requested.
            this.SendActionMessage<WriteTagViewModel>(ActionMessageType.Preload);

            TagInfoText = string.Empty;
        }

        public string CreateCheckpointTagCommandText
        {
            get { return TermValue.CreateCheckpointTagCommandText; }
        }

        public string CreateCheckpointTagCommandImage
        {
            get { return Images.CommandImage.CreateCheckpointTag; }
        }


        public ICommand PerformEraseTag
        {
            get
            {
                return CreateCommand(ExecuteEraseTag, () => CanExecuteEraseTag);
            }
        }

        public bool CanExecuteEraseTag
        {
            get { return true; }
        }

        public void ExecuteEraseTag()
        {
            var writeTagViewModel = new WriteTagViewModel(AggregateService)
            {
                TagWriterMode = TagWriterMode.Erase
            };

            // Erase is the only flow that puts the provider in Erase mode rather than Write.
            SetNfcMode(NfcMode.Erase);
            SendNavigationMessage(NavigationMessageType.WriteTag, writeTagViewModel);           

            TagInfoText = string.Empty;
        }

        private void SetNfcMode(NfcMode nfcMode)
        {
            // NfcProvider's mode is shared with the scanning code, which is why Reset restores it
            // to Read.
            NfcProvider.NfcMode = nfcMode;
        }
        public string EraseTagCommandText
        {
            get { return TermValue.EraseTagCommandText; }
        }

        public string EraseTagCommandImage
        {
            get { return Images.CommandImage.EraseTag; }
        }
        #endregion

        #region INfcResultHandler Implementation

        public void HandleNfcResult(NfcResult nfcResult)
        {
            try
            {

            // The same payload is tried with both parsers, and either result alone is enough to
            // display. Otherwise an unformatted-tag status triggers a request for a formatted tag,
            // and every other case is reported as a blank tag. Exceptions are tagged.
            var logonTag = PayloadService.GetLogon(nfcResult.Payload);
            var checkPointTag = PayloadService.GetCheckpointTag(nfcResult.Payload);

            if (logonTag != null || checkPointTag != null)
            {
                DisplayTagInfo(logonTag, checkPointTag);
            }
            else if(nfcResult.Status == NfcResultStatus.UnformattedTagDiscovered)
            {
                    SendAlertMessage(NavigationMessageType.TagWriter, TermValue.GenericErrorTitle, TermValue.ScanFormattedTagMessage, NotificationType.NotSet);
                }
            else
            {
                SendAlertMessage(NavigationMessageType.TagWriter, TermValue.BlankTagTitle, TermValue.BlankTagMessage, NotificationType.NotSet);
                }
            
            }
            catch (Exception exception)
            {
                exception.Tag();
            }
        }
        private void DisplayTagInfo(Logon logonTag, CheckpointTag checkPointTag)
        {
            // Fields are written as "Label : value" and separated by blank lines. If both tags are
            // present, the checkpoint block is appended directly after the logon password with no
            // separator.
            var stringBuilder = new StringBuilder();

            if (logonTag != null)
            {
                stringBuilder.Append(string.Format("Account Key : {0}", logonTag.AccountKey));
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(string.Format("Username : {0}", logonTag.Username));
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(string.Format("Password : {0}", logonTag.Password));
            }

            if (checkPointTag != null)
            {
                stringBuilder.Append(string.Format("Checkpoint Code : {0}", checkPointTag.Code));
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(string.Format("Text : {0}", checkPointTag.Text));
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(string.Format("URI : {0}", checkPointTag.Uri));
            }


            TagInfoText = stringBuilder.ToString();
        }


        #endregion

        #region Action Instructions

        public string ScanTagInstructionsText
        {
            get
            {
                // iOS receives instructions that mention the start button, and every other
                // platform receives the generic scan instructions.
                if (ClientDevice.OS == OS.iOS)
                {
                    return TermValue.ScanTagStartButtonInstructionsText;
                }
                else
                {
                   return TermValue.ScanTagInstructionsText;
                }
            }
        }
        #endregion


        #region Properties
        public string TagInfoText
        {
            get { return _tagInfoText; }
            set
            {
                if (value != _tagInfoText)
                {
                    _tagInfoText = value;
                    RaisePropertyChanged("TagInfoText");
                    // TagInfoPopulated derives from this text, so it is re-announced whenever the
                    // text changes.
                    this.RaisePropertyChanged(() => TagInfoPopulated);
                }
            }
        }

        public bool TagInfoPopulated
        {
            // True for any non-empty text; Reset and each command set the text to empty, which
            // makes it false.
            get { return !string.IsNullOrEmpty(TagInfoText); }
        }

        public string TagWriterTitle
        {
            get { return TermValue.TagWriterTitle; }
        }

        #endregion

        #region IResettable

        public void Reset()
        {
           TagInfoText = string.Empty;
            SetNfcMode(NfcMode.Read);
        }
        #endregion
        #region IBackHandler
        public void HandleBack()
        {
            // Resetting first ensures that the provider is back in Read mode before the task list
            // refreshes.
            Reset();
            this.SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
        }
        #endregion

        #region IViewTitleProvider
        public string ViewTitle
        {
            get { return TermValue.TagWriterViewTitle; }
        }

        #endregion
        #region IStartCommander
        public ICommand PerformStart
        {
            get
            {
                return CreateCommand(ExecuteStart, () => CanExecuteStart);
            }
        }

        public bool CanExecuteStart
        {
            get { return true; }
        }

        /// <summary>
        /// An async void command handler: a scan failure is tagged rather than passed to the
        /// caller.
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

        public string StartCommandText
        {
            get { return TermValue.StartCommandText; }
        }

        public string StartCommandImage
        {
            get { return Images.CommandImage.Start; }
        }
        #endregion
    }
}
