/*
 * Declares the shared data surface that view models and services program against. It exposes typed
 * lists and single settings objects as properties, generic Insert, Update and Remove calls for any
 * stored type, Process overloads that each take one item of a given kind, and lookups keyed by
 * Guid or logon id. It extends both a synchronous and an asynchronous reset contract, so one
 * implementation answers either kind of reset call. Several setters return Task, so callers that
 * need the stored state settled afterwards must await them.
 */
using MangoModel = Quavilix.Sorbet.MangoModel;
using ViewModel = Quavilix.Sorbet.ViewModel;
using ViewModelInterfaces = Quavilix.Sorbet.ViewModel.Interfaces;
using ViewModelInterfacesHandlers = Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using System.Collections.Generic;
using System;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IModelService : ViewModelInterfacesHandlers.IResettable, IAsyncResettable
	{

        Redirection Redirection { get; set; }
        Logon Logon { get; set; }
        Configuration Configuration { get; set; }

        void Update<T>(T item);
        void Remove<T>(T item);
        /// <summary>
        /// The new() constraint limits RemoveAll to types with a public parameterless constructor;
        /// types without one cannot be cleared through this call.
        /// </summary>
        void RemoveAll<T>() where T : new();

        /// <summary>
        /// Process is overloaded by argument type, so the compile-time type of the argument picks
        /// the overload; an item typed only as object matches none of them and does not compile.
        /// </summary>
        void Process(PushNotification pushNotification);
        void Process(ShiftItemReminder shiftItemReminder);

        List<PushNotification> PushNotifications { get; }
        List<ShiftItemReminder> ShiftItemReminders { get; }
        List<TaskType> TaskTypes { get; }
        List<TaskType> VisibleTaskTypes { get; }

        bool LocalLogon(string accountKey, string username, string password);

        TaskType GetTaskType(Guid taskTypeXmlId);
        TaskType CreateTaskType(Guid taskTypeXmlId, DesignerMode designerMode, Guid associatedTaskTypeXmlId);

        List<ShiftItemBase> ShiftItems { get; }
        ShiftItemBase CreateShiftItemBase(MangoModel.ShiftItem shiftItem);

        List<MangoModel.Patrol> Patrols { get; set; }

        List<CheckPoint> Checkpoints { get; set; }
        List<Customer> Customers { get; set; }
        List<ValuePair> SkippedReasons { get; set; }

        void MarkShiftItemAsComplete(ShiftItemBase shiftItem);

        List<ConfigurationGroup> ConfigurationGroups { get; set; }
        Features Features { get; set; }

        List<TagWriterCheckpoint> TagWriterCheckpoints { get; }
        void Process(TagWriterCheckpoint tagWriterCheckpoint);
        TagWriterCheckpoint LastTagWriterCheckpoint { get; }

        /// <summary>
        /// These two overloads differ only in list element type, so a bare null argument is
        /// ambiguous between them and must be cast to one list type.
        /// </summary>
        Task RemoveObsoleteTaskTypes(List<XmlIdReference> value);
        Task RemoveObsoleteTaskTypes(List<TaskType> value);

        MangoModel.Roster Roster { get; set; }

        Logon GetLogon(int logonId);

        List<ShiftDataItem> ShiftDataItems { get; }
        ShiftDataItem GetShiftDataItem(int logonId);
        /// <summary>
        /// The logon parameter defaults to null, so a bare call passes null.
        /// </summary>
        void ClearShiftDataItem(Logon logon = null);

        bool AtLeastOneLogonExists();
        /// <summary>
        /// The logons list defaults to null when the argument is left out.
        /// </summary>
        bool AtLeastTwoLogonsExist(List<Logon> logons = null);
        bool AtLeastOneCurrentLogonExists();
        bool OnlyOneLogonExists();
        bool LogonExists(Logon logon);
        string GetAccountKey();

        MangoModel.TaskingWorkloadOptions WorkloadOptions { get; set; }
        List<SmartDoc> SmartDocs { get; set; }
        List<DOLEntry> DOLEntries { get; }
        List<DOLEntryComment> DOLEntryComments { get; }
        void Process(DOLEntry entry);
        void Process(DOLEntryComment comment);

        CheckpointTag LastCheckpointTag { get; set; }

        Task SetTaskTypes(List<TaskType> taskTypes);
        /// <summary>
        /// updateIfExists defaults to false, so callers must pass true explicitly to ask for the
        /// update case.
        /// </summary>
        Task SetTaskType(TaskType taskType, bool updateIfExists = false);

        string GetImageForLogon(Logon logon);
        void SetImageForLogon(Logon logon, string image);

        Task SetShiftItems(List<ShiftItemBase> shiftItems);
        /// <summary>
        /// deleteShiftItemState defaults to true, so a bare ResetTasking() call passes true;
        /// callers must pass false to ask for the state to be kept.
        /// </summary>
        Task ResetTasking(bool deleteShiftItemState = true);

        ListOfRosters ListOfRosters { get; set; }
        Config Config { get; set; }
        ListOfTerms ListOfTerms { get; set; }
        AbsenceWrapper AbsenceWrapper { get; set; }
        void ResetTaskTypes();

        List<VisualElementBase> GetVisualElementBases();
        /// <summary>
        /// These lookups share one shape: an id plus an optional list argument that defaults to
        /// null when left out.
        /// </summary>
        VisualElementBase GetVisualElementBase(Guid xmlId, List<VisualElementBase> visualElementBases = null);
        List<ValuePair> GetValuePairs(Guid parentXmlId, List<ValuePair> valuePairs = null);

        List<RecentListEntry> RecentListEntries { get; }
        void Process(RecentListEntry recentListEntry);
        void ClearRecentListEntries();

        void Process(VisualElementBind visualElementBind);
        void Process(ValuePair valuePair);

        List<TaskTypeStepNavigationChoice> GetNavigationChoices(Guid stepXmlId);
        void Process(TaskTypeStepNavigationChoice taskTypeStepNavigationChoice);

        TaskTypeStep GetTaskTypeStep(Guid taskTypeStepXmlId);

        bool SecureStorageServiceCreated { get; }

        List<VisualElementBind> GetVisualElementBinds(Guid sourceVisualElementXmlId, List<VisualElementBind> visualElementBinds = null);
        SignatureValue GetSignatureValue(Guid signatureValueXmlId);
        List<SignatureValue> GetSignatureValues(Guid taskXmlId);

        List<VisualElementBase> VisualElementBases { get; set; }

        void ResetAfterStructureChange();

        /// <summary>
        /// The dictionary is keyed by Guid, and each value is a list of ValuePair items; because
        /// the property is settable, a caller can replace the whole lookup rather than only its
        /// entries.
        /// </summary>
        Dictionary<Guid, List<ValuePair>> GuidValuePairsLookup { get; set; }

        /// <summary>
        /// Insert has no constraint on T, unlike RemoveAll, so the compiler accepts value types and
        /// types without a parameterless constructor.
        /// </summary>
        void Insert<T>(T item);

        VisualElementBase CreateVisualElementBase(VisualElement visualElement);
        VisualElement CreateVisualElement(VisualElementBase visualElementBase);

        int GetCountOfNonExportedDesignerTaskTypes();

        List<TaskTypeStepNavigationChoice> GetNavigationChoices();

        RunSheet RunSheet { get; set; }

        bool AnyNonCurrentVersionTaskTypes { get; }

        EmployeePaySummaryData EmployeePaySummaryData { get; set; }

        VideoCallConfig VideoCallConfig { get; set; }

        List<TaskType> TemplateTaskTypes { get; }

        List<ShiftItemState> GetShiftItemStates();
        List<ShiftItemBase> GetShiftItems();

        Tasking Tasking { get; set; }

        bool AppInForeground { get; set; }

        void MarkPushNotificationAsProcessed(PushNotification pushNotification);
    }
}
