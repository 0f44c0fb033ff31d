/*
 * Backs the smart-forms screen: it builds task-type view models from ModelService, uploads pending
 * tasking responses, shows the pending count in the title, opens a task type when one is tapped,
 * and handles log-off. The constructor wires a network-status handler and three Messenger
 * subscriptions: an int upload count, "SAVINGPROGRESS" text and PostLogon action messages. On
 * post-logon the view model enters a saving state, fetches task types that the tasking references
 * but that are not stored locally, saves them as exported, removes obsolete ones, and then leaves
 * the saving state. The lists are cached and are rebuilt lazily after Reset sets them to null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Quavilix.Sorbet.Model;
using Mango.Domain.Xml;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;

namespace Quavilix.Sorbet.ViewModel
{
    public class SmartFormsViewModel : ExtendedViewModelBase, IUploader, IViewTitleProvider, IRefreshable, IItemTappedCommander, IOnAppearingHandler,IBackHandler, ILogOffCommander, IResettable
    {
        #region Members

        private ObservableCollection<TaskTypeViewModel> _mainTaskTypes;

        private bool _isUploading;
        private bool _uploaderThresholdReached;
        #endregion

        #region Constructors

        public SmartFormsViewModel(IAggregateService aggregateService)
            : base(aggregateService)
        {
            // When connectivity returns, responses whose TaskXmlId is Guid.Empty are counted, and
            // an upload starts only if there is at least one; Upload catches its own exceptions.
            ClientDevice.NetworkStatusChanged += async (sender, args) =>
            {
                if (ClientDevice.IsConnected)
                {
                    var count = TaskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty);
                    if (count > 0)
                    {
                        await Upload();
                    }
                }
              
            };


            // Int messages carry the pending upload count, which feeds the title and the threshold
            // flag.
            Messenger.Register<int>(this, TaskingResponseUploadHandler);
            Messenger.Register<string>(this, "SAVINGPROGRESS", ProcessSavingProgress);
            // The handler also compares the message's AssociatedType with this instance's exact
            // type, so subclasses only react to messages addressed to their own type.
            Messenger.Register<MessageResponse>(this, ActionMessageType.PostLogon, ProcessPostLogon);
           
        }
        #endregion


        #region Public Properties

        public ObservableCollection<TaskTypeViewModel> MainTaskTypes
        {
            get
            {
                if (_mainTaskTypes == null)
                {
                    _mainTaskTypes = new ObservableCollection<TaskTypeViewModel>();
                }


                // The getter populates on every read, but only while the collection is empty, so a
                // reset list is refilled on its next read.
                PopulateTaskTypes();

                return _mainTaskTypes;
            }
            set
            {
                if (_mainTaskTypes != value)
                {
                    _mainTaskTypes = value;
                    RaisePropertyChanged("MainTaskTypes");
                }
            }
        }

        private void PopulateTaskTypes()
        {
            if (_mainTaskTypes.Count == 0 && ModelService.VisibleTaskTypes.Count > 0)
            {
                foreach (var taskType in ModelService.VisibleTaskTypes.OrderBy(tasktype=>tasktype.Title))
                {

                    // Designer-origin task types on UWP with the designer flag become editable
                    // view models. Their edit-state events toggle the visibility of their
                    // siblings, so that only the item being edited stays shown.
                    if (taskType.Origin == OriginType.Designer && ClientDevice.OS == OS.UWP && ConfigurationService.SmartFormDesigner)
                    {
                        var taskTypeEditViewModel = taskType.CreateViewModelForEdit(AggregateService, this);
                        taskTypeEditViewModel.CanEditTaskTypeChanged += (vm) =>
                        {
                            SetTaskTypeCanShow(vm, vm.CanEditTaskType);
                        };
                        taskTypeEditViewModel.CanEditNavigationChanged += (vm) =>
                        {
                            SetTaskTypeCanShow(vm, vm.CanEditNavigation);
                        };
                        _mainTaskTypes.Add(taskTypeEditViewModel);
                    }
                    else
                    {
                        _mainTaskTypes.Add(taskType.CreateViewModel(AggregateService, this));
                    }
                }
            }
        }
        /// <summary>
        /// When canBool is true, every editable item is hidden and then the triggering one is shown
        /// again; when it is false, every editable item is shown. Example: with three editable
        /// items, one entering edit mode leaves only that one visible. Plain view models are
        /// untouched.
        /// </summary>
        private void SetTaskTypeCanShow(TaskTypeEditViewModel viewModel, bool canBool)
        {
            foreach (var taskType in _mainTaskTypes)
            {
                var taskTypeViewModel = taskType as TaskTypeEditViewModel;
                if (taskTypeViewModel != null)
                {
                    taskTypeViewModel.CanShow = !canBool;
                }
            }

            if (canBool)
            {
                viewModel.CanShow = true;
            }
        }
        public string SmartFormsTitle
        {
            get
            {
                // A non-empty FeatureIncidents configuration value replaces the default title.
                if (!string.IsNullOrEmpty(ConfigurationService.FeatureIncidents))
                {
                    return ConfigurationService.FeatureIncidents;
                }
                else
                {
                   return TermValue.SmartFormsTitle;
                }
    
            }
        }


        #endregion

        #region Uploading
        public bool CanUpload
        {
            get { return true; }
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

        /// <summary>
        /// If the device is offline, only the upload count is refreshed. If it is online, the
        /// upload is skipped while the upload service reports one already in progress. The wrapper
        /// is disposed when the block exits, even on an exception, and exceptions are tagged and
        /// clear IsBusy.
        /// </summary>
        public async Task Upload()
        {
            try
            {
                using (new IsUploadingWrapper(this))
                {
                    if (ClientDevice.IsConnected)
                    {
                        if (UploadService.UploadInProgress == false)
                        {
                            await UploadService.UploadTaskingResponses();
                        } 
                        
                    }
                    else
                    {
                        UploadService.NotifyUploadCount();
                    }
                }
                
            }
            catch (Exception exception)
            {
                exception.Tag();
               IsBusy = false;
            }
        } 
        #endregion

        #region Message Handlers

        private void TaskingResponseUploadHandler(int taskingResponseUploadCount)
        {
            // This setter raises no notification, so ViewTitle is raised explicitly right after
            // the count changes.
            TaskingResponseUploadCount = taskingResponseUploadCount;
            this.RaisePropertyChanged(() => ViewTitle);

            // A threshold of 0 or less disables the flag. Otherwise the count must strictly exceed
            // it: with a threshold of 10, a count of 11 sets the flag and a count of 10 does not.
            UploaderThresholdReached = false;
            if (ConfigurationService.UploaderThreshold > 0)
            {
                UploaderThresholdReached = TaskingResponseUploadCount > ConfigurationService.UploaderThreshold;
            }
            
        }



        #endregion

        #region IUploadable Implementation

        public int TaskingResponseUploadCount
        {
            get; set;
        }

        public string ViewTitle
        {
            // The count is appended only when it is positive. Example: a title "Forms" with 3
            // pending responses becomes "Forms : 3".
            get
            {
                var title = string.IsNullOrEmpty(ConfigurationService.FeatureIncidents) ? TermValue.SmartFormsViewTitle : ConfigurationService.FeatureIncidents;
                if (TaskingResponseUploadCount > 0)
                {
                    title = string.Format("{0} : {1}", title, TaskingResponseUploadCount);
                }
                return title;
            }
        }
        #endregion

        #region IRefreshable

        public virtual void Refresh()
        {
            try
            {
                RefreshWithAction();
            }
            catch (Exception exception)
            {
                exception.Tag();
            }

        }

        /// <summary>
        /// The optional action runs first, so the log-off state, toolbar and title are re-read
        /// after it has changed the state; RefreshToolbar may be null.
        /// </summary>
        protected void RefreshWithAction(Action action = null)
        {
            if (action != null)
            {
                action();
            }

            this.RaisePropertyChanged(() => LogOffOpacity);
            this.RaisePropertyChanged(() => PerformLogOff);

            RefreshToolbar?.Invoke();
            this.RaisePropertyChanged(() => ViewTitle);
        }



        public bool RefreshCompleted { get; set; }
        #endregion

        #region IItemTappedCommander Implementation

        public ICommand PerformItemTapped
        {
            get
            {
                // A new command is built on every read, and it always accepts a tap.
                return this.CreateCommand<object>(ExecuteItemTapped, viewModel => CanExecuteItemTapped);
            }
        }

        public void ExecuteItemTapped(object viewModel)
        {
            // TaskTypeEditViewModel is checked first because it is also a TaskTypeViewModel. Both
            // branches run the same steps in the same order: reset, select, navigate, then advance
            // with PerformNext. Any other object is ignored.
            var viewModelEdit = viewModel as TaskTypeEditViewModel;
            if (viewModelEdit != null)
            {
                viewModelEdit.ResetToInitialState();
                SelectedTaskTypeViewModel = viewModelEdit;
                SendNavigationMessage(NavigationMessageType.TaskType, viewModelEdit);
                viewModelEdit.PerformNext.Execute(null);
            }
            else
            {
                var vm = viewModel as TaskTypeViewModel;
                if (vm != null)
                {
                    vm.ResetToInitialState();
                    SelectedTaskTypeViewModel = vm;
                    SendNavigationMessage(NavigationMessageType.TaskType, vm);
                    vm.PerformNext.Execute(null);
                }
            }
        }

        public bool CanExecuteItemTapped
        {
            get { return true; }
        }
        #endregion

        #region IBackHandler
        public void HandleBack()
        {
            // Leaving this screen asks the task list to refresh itself.
            this.SendActionMessage<TaskListViewModel>(ActionMessageType.Refresh);
        }
        #endregion

        public void OnAppearing()
        {
            // The offline indicator is re-announced each time the view appears.
            this.RaisePropertyChanged(() => OfflineModeActive);
        }

        public EventMode EventMode { get; set; }

        #region IPreSaveHandler Implementation
        /// <summary>
        /// An async void handler, so callers do not wait for it. ProcessPreSave runs before any
        /// model work and ProcessPostSave runs after it, which brackets the whole update in the
        /// saving state.
        /// </summary>
        private async void ProcessPostLogon(MessageResponse messageResponse)
        {
            if (this.GetType() == messageResponse.AssociatedType)
            {
                SavingText = TermValue.SavingSmartFormsText;

                ProcessPreSave();
                if (ModelService.Tasking != null)
                {


                    // Only the first unplanned task-type list is consulted. If its references are
                    // null, the local model is reset instead.
                    if (ModelService.Tasking.UnplannedTaskTypeLists[0].Reference != null) {

                        // Keeps only the references whose XmlId matches no local task type.
                        // Example: references A, B and C with A and C stored locally yield [B].
                        List<XmlIdReference> newtaskTypeReferences = ModelService.Tasking.UnplannedTaskTypeLists[0].Reference.Where(xmlidreference => ModelService.TaskTypes.All(tasktype => tasktype.XmlId != xmlidreference.XmlId)).ToList();

                        if (newtaskTypeReferences.Count > 0)
                        {
                            var tasking = new Tasking
                            {
                                References = new XmlIdReferenceList()
                                {
                                    Reference = newtaskTypeReferences
                                }
                            };
                            try
                            {
                                // The missing references are wrapped in a Tasking, serialized to
                                // XML and sent with the current logon. On success, the returned
                                // task types, or null when there is no data, go to ProcessSave;
                                // errors are tagged.
                                var response = await WebService.RequestTaskTypes(ModelService.Logon, tasking.ToXml<Tasking>());
                                if (response.Success || tasking.References.Reference.Count == 0)
                                {
                                    List<TaskType> taskTypes = null;
                                    if (response.Data != null)
                                    {
                                        taskTypes = response.Data.Tasking.TaskTypes;

                                    }
                                    await ProcessSave(taskTypes);

                                }
                            }
                            catch (Exception exception)
                            {
                                exception.Tag();
                            }



                        }
                        else
                        {
                            // When every reference is already stored, nothing is downloaded and
                            // only task types that are no longer referenced are removed.
                            await
                                ModelService.RemoveObsoleteTaskTypes(ModelService.Tasking.UnplannedTaskTypeLists[0].Reference);
                        }

                    } else
                    {
                        await ModelService.ResetAsync();
                    }
                    

                  
                }
                ProcessPostSave();
            }
        }
        #endregion

        #region IPostSaveHandler Implementation
        private void ProcessPreSave()
        {
            // IsSaving disables log-off through CanExecuteLogOff, and Reset followed by Refresh
            // clears the list and re-announces the state.
            IsSaving = true;
            Reset();
            Refresh();
        }

        private void ProcessPostSave()
        {
            // The same Reset and Refresh rebuild the list from the updated model, and EventMode
            // records that a save has finished.
            IsSaving = false;
            Reset();
            Refresh();
            EventMode = EventMode.PostSave;
        }
        #endregion

        #region Public Properties
        public Action RefreshToolbar { get; set; }






        #endregion

        #region Commands

        #region ILogOffCommander Implementation
        public ICommand PerformLogOff
        {
            // A new command is built on every read, and it is disabled while a save is in
            // progress.
            get { return base.CreateCommand(ExecuteLogOff, () => CanExecuteLogOff); }
        }

        public bool CanExecuteLogOff
        {
            get { return !IsSaving; }
        }

        public void ExecuteLogOff()
        {
            int iTaskTypeNoExportCount = 0;

            // Non-exported designer task types are counted only on UWP; on other platforms the
            // count stays 0 and the confirmation path is taken.
            if (ClientDevice.OS == OS.UWP)
            {
                iTaskTypeNoExportCount = ModelService.GetCountOfNonExportedDesignerTaskTypes();
            }

            if (iTaskTypeNoExportCount > 0 && ConfigurationService.SmartFormDesigner)
            {
                // Log-off is blocked with an alert whose message is formatted with the count, a
                // plural suffix and the matching verb. Example: a count of 2 gives the suffix "s"
                // and HaveText, while a count of 1 gives an empty suffix and HasText.
                SendAlertMessage(TermValue.NonExportedTaskTypesTitle, string.Format(TermValue.NonExportedTaskTypesMessage, iTaskTypeNoExportCount, (iTaskTypeNoExportCount == 1 ? string.Empty : "s"), (iTaskTypeNoExportCount == 1 ? TermValue.HasText : TermValue.HaveText)), () => { }, null);
            }
            else
            {
            var title = TermValue.AreYouSureTitle;
            var message = TermValue.AreYouSureLogoutMessage;

            // On confirmation, the device registration is deleted while the view model is busy. A
            // failure is only tagged, and navigation to the logon screen happens either way.
            SendAlertMessage(title, message, async () =>
            {
                using (new IsBusyWrapper(this))
                {
                    try
                    {
                        await WebService.DeleteDeviceRegistration(ModelService.Logon);
                    }
                    catch (Exception exception)
                    {
                        AnalyticsService.TagException(exception);
                    }

                    SendNavigationMessage(NavigationMessageType.Logon);
                }
            }, () => { }, TermValue.ConfirmOkText, TermValue.CancelText);
            }
        }

        public string LogOffCommandText
        {
            get { return TermValue.LogOffCommandText; }
        }

        public string LogOffCommandImage
        {
            get { return Images.CommandImage.LogOff; }
        }

        public double LogOffOpacity
        {
            get
            {
                // The log-off button is dimmed to half opacity while a save is in progress.
                if (!CanExecuteLogOff)
                {
                    return 0.5;
                }

                return 1;
            }
        }

        #endregion
        #endregion
        #region Save

        private async Task ProcessSave(List<TaskType> taskTypes)
        {
            if (MainTaskTypes != null)
            {
                // A null list is treated as empty. Each downloaded task type is stamped with the
                // application version, marked exported and given the local time of export before
                // it is stored. Obsolete task types are then removed using the first unplanned
                // list's references.
                taskTypes = taskTypes ?? new List<TaskType>();
                foreach (var taskType in taskTypes)
                {
                    taskType.ApplicationVersion = ClientDevice.ApplicationVersion;
                    taskType.Exported = true;
                    taskType.LastExportDateTime = DateTime.Now;
                }
                await ModelService.SetTaskTypes(taskTypes);
              await ModelService.RemoveObsoleteTaskTypes(ModelService.Tasking.UnplannedTaskTypeLists[0].Reference);
            }
            else
            {
                await ModelService.ResetAsync();
            }
        }

        #endregion

        #region Message Handlers

        private void ProcessSavingProgress(string savingText)
        {
            // Progress text arriving on the "SAVINGPROGRESS" token is shown as the saving text.
            SavingText = savingText;
        }
        #endregion
        public string UploaderThresholdReachedText
        {
            get { return TermValue.UploaderThresholdReachedText; }
        }

        public bool UploaderThresholdReached
        {
            get
            {
                return _uploaderThresholdReached;
            }
            set
            {
                if (value != _uploaderThresholdReached)
                {
                    _uploaderThresholdReached = value;
                    RaisePropertyChanged("UploaderThresholdReached");
                }
            }
        }

        /// <summary>
        /// Set by ExecuteItemTapped before navigating to the tapped task type.
        /// </summary>
        public TaskTypeViewModel SelectedTaskTypeViewModel { get; set; }

        #region IResettable Implementation
        public virtual void Reset()
        {
            // Setting the list to null raises MainTaskTypes, so the next read rebuilds it from
            // ModelService.
            MainTaskTypes = null;
        }
        #endregion
    }
}
