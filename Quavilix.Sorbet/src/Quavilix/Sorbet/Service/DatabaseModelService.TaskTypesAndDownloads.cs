using Mango.Domain.Xml;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace Quavilix.Sorbet.Service
{
    public partial class DatabaseModelService : IModelService, IResettable, IAsyncResettable
    {
        #region TaskTypes

        /// <summary>
        /// Returns the stored task type with this id when there is one (the designer's palette is
        /// served under Constants.AddTaskTypeXmlId). Otherwise a blank designer form with one empty
        /// start step is made in memory; it is stored only when the designer saves it. The mode and
        /// the associated id are not kept: TaskType has no field for them and no caller reads them.
        /// </summary>
        public TaskType CreateTaskType(Guid taskTypeXmlId, DesignerMode designerMode, Guid associatedTaskTypeXmlId)
        {
            var taskType = GetTaskType(taskTypeXmlId);
            if (taskType == null)
            {
                var startStep = new TaskTypeStep
                {
                    XmlId = Guid.NewGuid(),
                    TaskTypeXmlId = taskTypeXmlId,
                    Name = string.Format("Step {0}", DateTime.Now.ToString("HHmmss")),
                    Title = TermValue.DefaultSmartFormDesignerText,
                    VisualElements = new List<VisualElement>(),
                    Navigation = new List<TaskTypeStepNavigationChoice>()
                };

                taskType = new TaskType
                {
                    XmlId = taskTypeXmlId,
                    Name = TermValue.CreateBlankSmartFormText,
                    Title = TermValue.CreateBlankSmartFormText,
                    Origin = OriginType.Designer,
                    StartStepXmlId = startStep.XmlId,
                    Steps = new List<TaskTypeStep> { startStep }
                };
            }

            return taskType;
        }

        /// <summary>
        /// Stores the task type with its whole form tree, the reverse of the TaskTypes loader: steps,
        /// fields (as VisualElementBase rows), list values and defaults, binds and navigation
        /// choices, each stamped with its parent's id. A task type already stored under the same
        /// XmlId is kept as it is, or, with updateIfExists, removed with its tree first.
        /// </summary>
        public async Task SetTaskType(TaskType taskType, bool updateIfExists = false)
        {
            try
            {
                var storedTaskType = (await _databaseService.GetTableAsync<TaskType>()).FirstOrDefault(tt => tt.XmlId == taskType.XmlId);
                if (storedTaskType != null)
                {
                    if (!updateIfExists)
                    {
                        return;
                    }

                    await RemoveObsoleteTaskTypes(new List<TaskType> { storedTaskType });
                }

                await _databaseService.InsertIntoTableAsync(taskType);

                foreach (var taskTypeStep in taskType.Steps ?? new List<TaskTypeStep>())
                {
                    taskTypeStep.TaskTypeXmlId = taskType.XmlId;
                    await _databaseService.InsertIntoTableAsync(taskTypeStep);

                    foreach (var visualElement in (taskTypeStep.VisualElements ?? new List<VisualElement>()).Where(visualElement => visualElement != null))
                    {
                        // Rows are read back in Id order, so inserting in list order keeps the
                        // order of the fields.
                        var visualElementBase = CreateVisualElementBase(visualElement);
                        visualElementBase.TaskTypeStepXmlId = taskTypeStep.XmlId;
                        await _databaseService.InsertIntoTableAsync(visualElementBase);

                        if (visualElementBase.DefaultValuePairValue != null)
                        {
                            await _databaseService.InsertIntoTableAsync(visualElementBase.DefaultValuePairValue);
                        }

                        foreach (var valuePair in visualElementBase.Values ?? new List<ValuePair>())
                        {
                            valuePair.ParentXmlId = visualElement.XmlId;
                            await _databaseService.InsertIntoTableAsync(valuePair);
                        }

                        foreach (var visualElementBind in visualElementBase.VisualElementBinds ?? new List<VisualElementBind>())
                        {
                            visualElementBind.SourceVisualElementXmlId = visualElement.XmlId;
                            await _databaseService.InsertIntoTableAsync(visualElementBind);
                        }
                    }

                    foreach (var taskTypeStepNavigationChoice in taskTypeStep.Navigation ?? new List<TaskTypeStepNavigationChoice>())
                    {
                        taskTypeStepNavigationChoice.TaskTypeStepXmlId = taskTypeStep.XmlId;
                        await _databaseService.InsertIntoTableAsync(taskTypeStepNavigationChoice);
                    }
                }

                _taskTypes = null;
            }
            catch (Exception ex)
            {
                ex.Tag("SetTaskType");
            }
        }

        /// <summary>
        /// Drops the cached task type list, so the next read reloads it from the tables.
        /// </summary>
        public void ResetTaskTypes()
        {
            _taskTypes = null;
        }

        /// <summary>
        /// After a step or field is added, moved or removed, both the task types and the field rows
        /// that GetVisualElementBase looks in are reloaded on their next read.
        /// </summary>
        public void ResetAfterStructureChange()
        {
            ResetTaskTypes();
            _visualElementBases = null;
        }

        public List<TaskType> TemplateTaskTypes
        {
            get { return TaskTypes.Where(taskType => taskType.Origin == OriginType.Template).ToList(); }
        }

        /// <summary>
        /// Read from the task type rows alone, without loading the form trees.
        /// </summary>
        public bool AnyNonCurrentVersionTaskTypes
        {
            get { return _databaseService.GetTable<TaskType>().Any(taskType => taskType.ApplicationVersion != _applicationVersionProvider.ApplicationVersion); }
        }

        public int GetCountOfNonExportedDesignerTaskTypes()
        {
            return _databaseService.GetTable<TaskType>().Count(taskType => taskType.Origin == OriginType.Designer && !taskType.Exported);
        }

        #endregion

        #region Fields, values, binds and navigation

        public List<VisualElementBase> GetVisualElementBases()
        {
            return _databaseService.GetTable<VisualElementBase>();
        }

        /// <summary>
        /// Cached after the first read. Callers set it to null when a field is not found, so the
        /// next lookup reads the table again.
        /// </summary>
        public List<VisualElementBase> VisualElementBases
        {
            get { return _visualElementBases ?? (_visualElementBases = GetVisualElementBases()); }
            set { _visualElementBases = value; }
        }

        public VisualElementBase GetVisualElementBase(Guid xmlId, List<VisualElementBase> visualElementBases = null)
        {
            return (visualElementBases ?? VisualElementBases).FirstOrDefault(visualElementBase => visualElementBase.XmlId == xmlId);
        }

        /// <summary>
        /// Value lists built in memory and shared by key for as long as this service lives; never
        /// null.
        /// </summary>
        public Dictionary<Guid, List<ValuePair>> GuidValuePairsLookup
        {
            get { return _guidValuePairsLookup ?? (_guidValuePairsLookup = new Dictionary<Guid, List<ValuePair>>()); }
            set { _guidValuePairsLookup = value; }
        }

        public void Process(VisualElementBind visualElementBind)
        {
            _databaseService.InsertIntoTable(visualElementBind);
        }

        public void Process(ValuePair valuePair)
        {
            _databaseService.InsertIntoTable(valuePair);
        }

        public List<TaskTypeStepNavigationChoice> GetNavigationChoices()
        {
            return _databaseService.GetTable<TaskTypeStepNavigationChoice>();
        }

        public List<TaskTypeStepNavigationChoice> GetNavigationChoices(Guid stepXmlId)
        {
            return GetTaskTypeStepNavigationChoices(stepXmlId, GetNavigationChoices());
        }

        /// <summary>
        /// Inserts the row into its own type's table; the generated Id is set on the item.
        /// </summary>
        public void Insert<T>(T item)
        {
            _databaseService.InsertIntoTable(item);
        }

        #endregion

        #region Recent list, signatures, shift items and push notifications

        /// <summary>
        /// Read on every call, with no caching, so new entries show at once.
        /// </summary>
        public List<RecentListEntry> RecentListEntries
        {
            get { return _databaseService.GetTable<RecentListEntry>(); }
        }

        public void Process(RecentListEntry recentListEntry)
        {
            _databaseService.InsertIntoTable(recentListEntry);
        }

        public void ClearRecentListEntries()
        {
            _databaseService.DeleteAllFromTable<RecentListEntry>();
        }

        public SignatureValue GetSignatureValue(Guid signatureValueXmlId)
        {
            return _databaseService.GetTable<SignatureValue>().FirstOrDefault(signatureValue => signatureValue.XmlId == signatureValueXmlId);
        }

        public List<SignatureValue> GetSignatureValues(Guid taskXmlId)
        {
            return _databaseService.GetTable<SignatureValue>().Where(signatureValue => signatureValue.TaskXmlId == taskXmlId).ToList();
        }

        /// <summary>
        /// The stored rows, not the ShiftItems cache, so a row inserted since is found.
        /// </summary>
        public List<ShiftItemBase> GetShiftItems()
        {
            return _databaseService.GetTable<ShiftItemBase>();
        }

        public List<ShiftItemState> GetShiftItemStates()
        {
            return _databaseService.GetTable<ShiftItemState>();
        }

        public void MarkPushNotificationAsProcessed(PushNotification pushNotification)
        {
            pushNotification.IsProcessed = true;
            _databaseService.Update(pushNotification);
        }

        #endregion

        #region Downloaded data

        /// <summary>
        /// Stored terms are handed to the resolver on the first read; new terms replace the stored
        /// ones and the resolver's. A result without terms (a failed download) keeps what is stored.
        /// </summary>
        public ListOfTerms ListOfTerms
        {
            get
            {
                if (_listOfTerms == null)
                {
                    _listOfTerms = new ListOfTerms { Terms = _databaseService.GetTable<Term>() };
                    _resolver.Populate(_listOfTerms.Terms);
                }
                return _listOfTerms;
            }
            set
            {
                if (value?.Terms != null)
                {
                    _databaseService.DeleteAllFromTable<Term>();
                    _databaseService.InsertAllIntoTable(value.Terms);
                    _resolver.Reset();
                    _resolver.Populate(value.Terms);
                }
                _listOfTerms = value;
            }
        }

        /// <summary>
        /// Never null once read: the stored absences and the first stored summary.
        /// </summary>
        public AbsenceWrapper AbsenceWrapper
        {
            get
            {
                if (_absenceWrapper == null)
                {
                    _absenceWrapper = new AbsenceWrapper
                    {
                        Absences = _databaseService.GetTable<Absence>(),
                        AbsenceSummary = _databaseService.GetTable<AbsenceSummary>().FirstOrDefault()
                    };
                }
                return _absenceWrapper;
            }
            set
            {
                if (value != null)
                {
                    _databaseService.DeleteAllFromTable<Absence>();
                    _databaseService.DeleteAllFromTable<AbsenceSummary>();
                    if (value.Absences != null)
                    {
                        _databaseService.InsertAllIntoTable(value.Absences);
                    }
                    if (value.AbsenceSummary != null)
                    {
                        _databaseService.InsertIntoTable(value.AbsenceSummary);
                    }
                }
                _absenceWrapper = value;
            }
        }

        /// <summary>
        /// One run sheet is kept. Its jobs, their locations (with address and coordinate) and
        /// activities, and each activity's checkpoint and smart doc are stored in their own tables
        /// under the parent's Id; checkpoints and smart docs are marked with the RunSheetJobActivity
        /// parent type, so the task list's own rows are left alone. Null when none is stored.
        /// </summary>
        public Model.RunSheet RunSheet
        {
            get
            {
                if (_runSheet == null)
                {
                    _runSheet = _databaseService.GetTable<Model.RunSheet>().FirstOrDefault();
                    if (_runSheet != null)
                    {
                        var locations = _databaseService.GetTable<Location>().Where(location => location.ParentType == LocationParentType.RunSheetJob).ToList();
                        var addresses = _databaseService.GetTable<Address>();
                        var coordinates = _databaseService.GetTable<Coordinate>();
                        var activities = _databaseService.GetTable<RunSheetJobActivity>();
                        var checkPoints = _databaseService.GetTable<CheckPoint>().Where(checkPoint => checkPoint.ParentType == CheckpointParentType.RunSheetJobActivity).ToList();
                        var smartDocs = _databaseService.GetTable<SmartDoc>().Where(smartDoc => smartDoc.ParentType == SmartDocParentType.RunSheetJobActivity).ToList();

                        _runSheet.Jobs = _databaseService.GetTable<RunSheetJob>();
                        foreach (var job in _runSheet.Jobs)
                        {
                            job.Location = locations.FirstOrDefault(location => location.ParentId == job.Id);
                            if (job.Location != null)
                            {
                                job.Location.Address = GetAddressForLocation(job.Location.Id, addresses);
                                job.Location.Coordinate = GetCoordinateForLocation(job.Location.Id, coordinates);
                            }

                            job.Activities = activities.Where(activity => activity.RunSheetJobId == job.Id).ToList();
                            foreach (var activity in job.Activities)
                            {
                                activity.CheckPoint = checkPoints.FirstOrDefault(checkPoint => checkPoint.ParentId == activity.Id);
                                activity.SmartDoc = smartDocs.FirstOrDefault(smartDoc => smartDoc.ParentId == activity.Id);
                            }
                        }
                    }
                }
                return _runSheet;
            }
            set
            {
                if (value != null)
                {
                    RemoveRunSheet();

                    _databaseService.InsertIntoTable(value);
                    foreach (var job in value.Jobs ?? new List<RunSheetJob>())
                    {
                        _databaseService.InsertIntoTable(job);

                        if (job.Location != null)
                        {
                            job.Location.ParentId = job.Id;
                            job.Location.ParentType = LocationParentType.RunSheetJob;
                            _databaseService.InsertIntoTable(job.Location);
                            if (job.Location.Address != null)
                            {
                                job.Location.Address.LocationId = job.Location.Id;
                                _databaseService.InsertIntoTable(job.Location.Address);
                            }
                            if (job.Location.Coordinate != null)
                            {
                                job.Location.Coordinate.LocationId = job.Location.Id;
                                _databaseService.InsertIntoTable(job.Location.Coordinate);
                            }
                        }

                        foreach (var activity in job.Activities ?? new List<RunSheetJobActivity>())
                        {
                            activity.RunSheetJobId = job.Id;
                            _databaseService.InsertIntoTable(activity);

                            if (activity.CheckPoint != null)
                            {
                                activity.CheckPoint.ParentId = activity.Id;
                                activity.CheckPoint.ParentType = CheckpointParentType.RunSheetJobActivity;
                                _databaseService.InsertIntoTable(activity.CheckPoint);
                            }
                            if (activity.SmartDoc != null)
                            {
                                activity.SmartDoc.ParentId = activity.Id;
                                activity.SmartDoc.ParentType = SmartDocParentType.RunSheetJobActivity;
                                _databaseService.InsertIntoTable(activity.SmartDoc);
                            }
                        }
                    }
                }
                _runSheet = value;
            }
        }

        /// <summary>
        /// Deletes the stored run sheet and every row stored under it.
        /// </summary>
        void RemoveRunSheet()
        {
            _databaseService.DeleteAllFromTable<Model.RunSheet>();
            _databaseService.DeleteAllFromTable<RunSheetJob>();
            _databaseService.DeleteAllFromTable<RunSheetJobActivity>();

            var locationIds = new List<int>();
            foreach (var location in _databaseService.GetTable<Location>().Where(location => location.ParentType == LocationParentType.RunSheetJob))
            {
                locationIds.Add(location.Id);
                _databaseService.DeleteFromTable(location);
            }
            foreach (var address in _databaseService.GetTable<Address>().Where(address => locationIds.Contains(address.LocationId)))
            {
                _databaseService.DeleteFromTable(address);
            }
            foreach (var coordinate in _databaseService.GetTable<Coordinate>().Where(coordinate => locationIds.Contains(coordinate.LocationId)))
            {
                _databaseService.DeleteFromTable(coordinate);
            }
            foreach (var checkPoint in _databaseService.GetTable<CheckPoint>().Where(checkPoint => checkPoint.ParentType == CheckpointParentType.RunSheetJobActivity))
            {
                _databaseService.DeleteFromTable(checkPoint);
            }
            foreach (var smartDoc in _databaseService.GetTable<SmartDoc>().Where(smartDoc => smartDoc.ParentType == SmartDocParentType.RunSheetJobActivity))
            {
                _databaseService.DeleteFromTable(smartDoc);
            }
        }

        /// <summary>
        /// The single stored period with its records, linked by EmployeePaySummaryDataId; null when
        /// none is stored.
        /// </summary>
        public Model.EmployeePaySummaryData EmployeePaySummaryData
        {
            get
            {
                if (_employeePaySummaryData == null)
                {
                    _employeePaySummaryData = _databaseService.GetTable<Model.EmployeePaySummaryData>().FirstOrDefault();
                    if (_employeePaySummaryData != null)
                    {
                        _employeePaySummaryData.EmployeePaySummaryRecords = _databaseService.GetTable<EmployeePaySummaryRecord>().Where(record => record.EmployeePaySummaryDataId == _employeePaySummaryData.Id).ToList();
                    }
                }
                return _employeePaySummaryData;
            }
            set
            {
                if (value != null)
                {
                    _databaseService.DeleteAllFromTable<Model.EmployeePaySummaryData>();
                    _databaseService.DeleteAllFromTable<EmployeePaySummaryRecord>();
                    // The parent row is inserted first so that its Id can be copied into each
                    // record as the link.
                    _databaseService.InsertIntoTable(value);
                    foreach (var record in value.EmployeePaySummaryRecords ?? new List<EmployeePaySummaryRecord>())
                    {
                        record.EmployeePaySummaryDataId = value.Id;
                        _databaseService.InsertIntoTable(record);
                    }
                }
                _employeePaySummaryData = value;
            }
        }

        public Model.VideoCallConfig VideoCallConfig
        {
            get { return _videoCallConfig ?? (_videoCallConfig = _databaseService.GetTable<Model.VideoCallConfig>().FirstOrDefault()); }
            set
            {
                if (value != null)
                {
                    _databaseService.DeleteAllFromTable<Model.VideoCallConfig>();
                    _databaseService.InsertIntoTable(value);
                }
                _videoCallConfig = value;
            }
        }

        #endregion

        #region Held in memory only

        /// <summary>
        /// The tasking last downloaded; the parts kept across a restart are stored through their
        /// own properties (ShiftItems, Patrols, Checkpoints, ...).
        /// </summary>
        public Tasking Tasking { get; set; }

        public bool AppInForeground { get; set; }

        public bool SecureStorageServiceCreated
        {
            get { return _secureStorageService.Created; }
        }

        #endregion
    }
}
