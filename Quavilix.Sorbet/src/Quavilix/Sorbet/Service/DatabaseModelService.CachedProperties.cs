/*
 * Loads and saves task types, shift items, patrols, checkpoints, customers, skipped reasons,
 * configuration groups, features and tag writer checkpoints through _databaseService, caching most
 * lists in private fields that fill on their first get. Whole tables come back as lists and are
 * filtered or joined in memory. The list setters replace the stored rows and then the cache. A
 * null assignment touches no rows but nulls the cache, so the next get reloads from storage.
 * Skipped reasons and configuration values share the ValuePair table and are told apart by two
 * fixed parent ids, which ResetAsync keeps while it clears task-type data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using GalaSoft.MvvmLight.Ioc;
using Mango.Domain.Xml;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using ValuePair = Mango.Domain.Xml.ValuePair;

namespace Quavilix.Sorbet.Service
{
    public partial class DatabaseModelService : IModelService, IResettable, IAsyncResettable
    {
        #region CachedProperties
    
        #region TaskType

        /// <summary>
        /// Returns a TaskType including its Steps, Steps' Fields and Steps Navigation Choices.
        /// </summary>
        public TaskType GetTaskType(Guid taskTypeXmlId)
        {
            // Returns null when no task type has this id, and nothing else is read in that case.
            var taskType = _databaseService
                .GetTable<TaskType>().FirstOrDefault(tt => tt.XmlId == taskTypeXmlId);
            if (taskType != null)
            {
                // Every related table is read once up front and narrowed to rows belonging to this
                // task type's steps. The loop below then only hands out these preloaded lists
                // instead of querying again for each step or element.
                var taskTypeSteps = _databaseService.GetTable<TaskTypeStep>()
                    .Where(taskTypeStep => taskTypeStep.TaskTypeXmlId == taskType.XmlId).ToList();

                // The inner join yields one choice per matching step, so choices belonging to
                // steps of other task types are dropped. GetTable returns a List, so the join runs
                // in memory over the whole table.
                var taskTypeStepNavigationChoices =
                    _databaseService.GetTable<TaskTypeStepNavigationChoice>()
                        .Join(taskTypeSteps,
                            taskTypeStepNavigationChoice => taskTypeStepNavigationChoice.TaskTypeStepXmlId,
                            taskTypeStep => taskTypeStep.XmlId,
                            (taskTypeStepNavigationChoice, taskTypeStep) => taskTypeStepNavigationChoice)
                        .ToList();

                var visualElements = _databaseService.GetTable<VisualElementBase>()
                    .Join(taskTypeSteps, visualElementBase => visualElementBase.TaskTypeStepXmlId,
                        taskTypeStep => taskTypeStep.XmlId,
                        (visualElementBase, taskTypeStep) => visualElementBase).ToList();

                // Value pairs are joined to visual elements, not to steps, so visualElements must
                // be built before this line.
                var valuePairs = _databaseService.GetTable<ValuePair>().Join(visualElements,
                    valuePair => valuePair.ParentXmlId,
                    visualElementBase => visualElementBase.XmlId, (valuePair, visualElementBase) => valuePair).ToList();

                // Only binds whose SourceVisualElementXmlId is one of these elements are loaded;
                // matching is on the source side only.
                var visualElementBinds = _databaseService.GetTable<VisualElementBind>().Join(visualElements,
                    visualElementBind => visualElementBind.SourceVisualElementXmlId,
                    visualElementBase => visualElementBase.XmlId,
                    (visualElementBind, visualElementBase) => visualElementBind).ToList();

                // Steps are assigned first and then filled in place. The loop walks the helper's
                // result, not the raw taskTypeSteps list.
                taskType.Steps = GetTaskTypeSteps(taskType.XmlId, taskTypeSteps);
                foreach (var taskTypeStep in taskType.Steps)
                {
                    taskTypeStep.VisualElements = GetVisualElements(taskTypeStep.XmlId, visualElements);
                    foreach (var visualElement in taskTypeStep.VisualElements)
                    {
                        // Null entries in the element list are skipped rather than filled.
                        if (visualElement != null)
                        {
                            if (visualElement is ListVisualElement listVisualElement)
                            {
                                // A list element gets both its default value and its full value
                                // list from the same preloaded pairs, keyed by the element's
                                // XmlId.
                                listVisualElement.DefaultValue = GetValuePair(visualElement.XmlId, valuePairs);
                                listVisualElement.Values = GetValuePairs(visualElement.XmlId, valuePairs);
                            }
                            visualElement.VisualElementBinds = GetVisualElementBinds(visualElement.XmlId, visualElementBinds);
                        }
                    }

                    taskTypeStep.Navigation = GetTaskTypeStepNavigationChoices(taskTypeStep.XmlId, taskTypeStepNavigationChoices);
                }
            }

            return taskType;
        }

        /// <summary>
        /// Returns the TaskTypeStep including its Fields, and Navigation Choices.
        /// </summary>
        public TaskTypeStep GetTaskTypeStep(Guid taskTypeStepXmlId)
        {
            // Single-step form of GetTaskType. With only one step, the choices and elements are
            // filtered directly by the step id instead of through joins.
            var taskTypeStep = _databaseService
                .GetTable<TaskTypeStep>().FirstOrDefault(tts => tts.XmlId == taskTypeStepXmlId);
            if (taskTypeStep != null)
            {
                var taskTypeStepNavigationChoices =
                    _databaseService.GetTable<TaskTypeStepNavigationChoice>().Where(taskTypeStepNavigationChoice =>
                        taskTypeStepNavigationChoice.TaskTypeStepXmlId == taskTypeStep.XmlId).ToList();

                var visualElements = _databaseService.GetTable<VisualElementBase>().Where(visualElementBase =>
                    visualElementBase.TaskTypeStepXmlId == taskTypeStep.XmlId).ToList();

                // As in GetTaskType, the pairs and binds depend on visualElements being loaded
                // first.
                var valuePairs = _databaseService.GetTable<ValuePair>().Join(visualElements,
                    valuePair => valuePair.ParentXmlId,
                    visualElementBase => visualElementBase.XmlId, (valuePair, visualElementBase) => valuePair).ToList();

                var visualElementBinds = _databaseService.GetTable<VisualElementBind>().Join(visualElements,
                    visualElementBind => visualElementBind.SourceVisualElementXmlId,
                    visualElementBase => visualElementBase.XmlId,
                    (visualElementBind, visualElementBase) => visualElementBind).ToList();

                taskTypeStep.VisualElements = GetVisualElements(taskTypeStep.XmlId, visualElements);
                foreach (var visualElement in taskTypeStep.VisualElements)
                {
                    if (visualElement != null)
                    {
                        if (visualElement is ListVisualElement listVisualElement)
                        {
                            listVisualElement.DefaultValue =
                                GetValuePair(visualElement.XmlId, valuePairs);
                            listVisualElement.Values =
                                GetValuePairs(visualElement.XmlId, valuePairs);
                        }
                        visualElement.VisualElementBinds = GetVisualElementBinds(visualElement.XmlId, visualElementBinds);
                    }
                }
                taskTypeStep.Navigation =
                    GetTaskTypeStepNavigationChoices(taskTypeStep.XmlId, taskTypeStepNavigationChoices);
            }

            return taskTypeStep;
        }

        #endregion

        public void Reset()
        {
        }        

        public async Task ResetAsync()
        {
            await _databaseService.DeleteAllFromTableAsync<TaskType>();
            await _databaseService.DeleteAllFromTableAsync<TaskTypeStep>();
            await _databaseService.DeleteAllFromTableAsync<VisualElementBase>();
            await _databaseService.DeleteAllFromTableAsync<TaskTypeStepNavigationChoice>();
            // Pairs stored under SkippedReasonsXmlId or ConfigurationGroupXmlId are kept, so
            // skipped reasons and configuration values survive a reset. Every other pair, such as
            // list element values, is deleted one row at a time.
            foreach (var valuePair in _databaseService.GetTable<ValuePair>())
            {
                if (valuePair.ParentXmlId != SkippedReasonsXmlId &&
                    valuePair.ParentXmlId != ConfigurationGroupXmlId)
                {
                    await _databaseService.DeleteFromTableAsync(valuePair);
                }
            }

            await _databaseService.DeleteAllFromTableAsync<VisualElementBind>();

            // Only the _taskTypes cache is cleared. Lists already cached in fields such as
            // _shiftItems, _patrols or _customers are kept.
            _taskTypes = null;
        }

        #region ShiftItem

        public List<ShiftItemBase> ShiftItems
        {
            get
            {
                // Loaded once and never reassigned by this property, so the items and their
                // attached states persist until the field is set back to null.
                if (_shiftItems == null)
                {
                    _shiftItems = _databaseService.GetTable<ShiftItemBase>().ToList();

                    // The state table is read once and shared by every item's lookup.
                    var shiftItemStates = _databaseService.GetTable<ShiftItemState>();
                    foreach (var shiftItem in _shiftItems)
                    {
                        shiftItem.State = GetShiftItemState(shiftItem, shiftItemStates);
                    }
                }

                return _shiftItems;
            }
        }

        /// <summary>
        /// Gets the shift item state associated with the <paramref name="shiftItem"/> XmlId.
        /// </summary>
        private ShiftItemState GetShiftItemState(ShiftItemBase shiftItem, List<ShiftItemState> shiftItemStates = null)
        {
            // Takes the first state whose ShiftItemXmlId matches, or null when none does.
            return shiftItemStates.Where(state =>
                state.ShiftItemXmlId == shiftItem.XmlId).FirstOrDefault();
        }

        public ShiftItemBase CreateShiftItemBase(MangoModel.ShiftItem shiftItem)
        {
            // Common fields are copied first; the call type and the subtype-specific ids are added
            // after.
            var shiftItemBase = new ShiftItemBase
            {
                XmlId = shiftItem.XmlId,
                CallTimeExpected = shiftItem.CallTimeExpected,
                CallSequence = shiftItem.CallSequence,
                Notes = shiftItem.Notes
            };

            // Both "Job" and "TaskType" map to CallType.NotSet. An unrecognised or null string
            // goes to default and leaves CallType at whatever value the new object already holds.
            switch (shiftItem.CallType)
            {
                case "ShiftEnd":
                    shiftItemBase.CallType = CallType.ShiftEnd;
                    break;
                case "CheckCall":
                    shiftItemBase.CallType = CallType.CheckCall;
                    break;
                case "Checkpoint":
                    shiftItemBase.CallType = CallType.Checkpoint;
                    break;
                case "Job":
                    shiftItemBase.CallType = CallType.NotSet;
                    break;
                case "TaskType":
                    shiftItemBase.CallType = CallType.NotSet;
                    break;
                case "SmartForm":
                    shiftItemBase.CallType = CallType.SmartForm;
                    break;
                case "SmartDoc":
                    shiftItemBase.CallType = CallType.SmartDoc;
                    break;
                case "PatrolStart":
                    shiftItemBase.CallType = CallType.PatrolStart;
                    break;
                case "PatrolEnd":
                    shiftItemBase.CallType = CallType.PatrolEnd;
                    break;
                default:
                    break;
            }

            // These are separate type tests, not else-if, so an item matching several types gets
            // each group of fields copied.
            if (shiftItem is CheckpointShiftItem checkpointShiftItem)
            {
                shiftItemBase.CheckpointXmlId = checkpointShiftItem.CheckPointXmlId;
            }

            if (shiftItem is ShiftEndShiftItem shiftEndShiftItem)
            {
                shiftItemBase.AllowPrematureShiftEnd = shiftEndShiftItem.AllowPrematureShiftEnd;
            }

            if (shiftItem is TaskTypeShiftItem taskTypeShiftItem)
            {
                shiftItemBase.TaskTypeXmlId = taskTypeShiftItem.TaskTypeXmlId;
            }

            if (shiftItem is PatrolShiftItem patrolShiftItem)
            {
                shiftItemBase.PatrolXmlId = patrolShiftItem.PatrolXmlId;
                shiftItemBase.PatrolIdentifier = patrolShiftItem.PatrolIdentifier;
            }

            return shiftItemBase;
        }

        #endregion

        #region Patrols

        public List<Patrol> Patrols
        {
            get
            {
                if (_patrols == null)
                {
                    _patrols = _databaseService.GetTable<Patrol>().ToList();
                }

                return _patrols;
            }

            set
            {
                // A non-null list replaces every stored patrol. A null list leaves the table
                // untouched, but the cache becomes null, so the next get reloads the stored rows.
                if (value != null)
                {
                    _databaseService.DeleteAllFromTable<Patrol>();

                    foreach (var patrol in value)
                    {
                        _databaseService.InsertIntoTable(patrol);
                    }
                }

                _patrols = value;
            }
        }

        #endregion

        #region CheckPoints

        public List<CheckPoint> Checkpoints
        {
            get
            {
                if (_checkpoints == null)
                {
                    // Only checkpoints whose ParentType is NotSet belong to this list; rows with
                    // other parent types are ignored.
                    _checkpoints = _databaseService.GetTable<CheckPoint>().Where(x => x.ParentType == CheckpointParentType.NotSet).ToList();
                }

                return _checkpoints;
            }

            set
            {
                if (value != null)
                {
                    // Only NotSet checkpoints are deleted, so checkpoints with other parent types
                    // stay stored. The assigned items are inserted without any ParentType filter.
                    foreach (var checkPoint in _databaseService.GetTable<CheckPoint>().Where(x => x.ParentType == CheckpointParentType.NotSet))
                    {
                        _databaseService.DeleteFromTable(checkPoint);
                    }

                    foreach (var checkPoint in value)
                    {
                        _databaseService.InsertIntoTable(checkPoint);
                    }
                }

                _checkpoints = value;
            }
        }

        #endregion

        #region Customers

        public List<Customer> Customers
        {
            get
            {
                if (_customers == null)
                {
                    _customers = _databaseService.GetTable<Customer>().ToList();

                    foreach (var customer in _customers)
                    {
                        // GetCustomFields is called without a preloaded list, so it re-reads the
                        // CustomField table for every customer; 50 customers mean 50 table reads.
                        customer.CustomFields = GetCustomFields(customer.XmlId);
                    }
                }

                return _customers;
            }

            set
            {
                if (value != null)
                {
					// Customers and the custom field rows from earlier assignments are cleared
					// here before the new ones are inserted.
					_databaseService.DeleteAllFromTable<Customer>();
					// Every custom field row is removed, not only those of the assigned customers,
					// so the new list fully defines both tables.
					_databaseService.DeleteAllFromTable<CustomField>();

					foreach (var customer in value)
                    {
                        _databaseService.InsertIntoTable(customer);
                        if (customer.CustomFields != null)
                        {
                            foreach (var customField in customer.CustomFields)
                            {
                                // The owner id is stamped before insert so the getter can match
                                // the fields back to this customer.
                                customField.CustomerXmlId = customer.XmlId;
                                _databaseService.InsertIntoTable(customField);
                            }
                        }
                    }
                }

                _customers = value;
            }
        }

        #endregion

        #region SkippedReasons

        public List<ValuePair> SkippedReasons
        {
            get
            {
                if (_skippedReasons == null)
                {
                    // Skipped reasons are the ValuePair rows tagged with the fixed
                    // SkippedReasonsXmlId.
                    _skippedReasons = _databaseService.GetTable<ValuePair>().Where(valuePair =>
                        valuePair.ParentXmlId == SkippedReasonsXmlId).ToList();
                }

                return _skippedReasons;
            }

            set
            {
                if (value != null)
                {
                    // Only pairs under SkippedReasonsXmlId are deleted, so configuration values
                    // and list element values in the same table are kept.
                    var existingSkippedReasons = _databaseService.GetTable<ValuePair>()
                        .Where(valuePair => valuePair.ParentXmlId == SkippedReasonsXmlId).ToList();

                    foreach (var skippedReason in existingSkippedReasons)
                    {
                        _databaseService.DeleteFromTable<ValuePair>(skippedReason);
                    }

                    var distinctSkippedReasons = new List<ValuePair>();

                    foreach (var valuePair in value)
                    {
                        // ParentXmlId is written onto the caller's own objects, so every item in
                        // value ends up tagged, including duplicates.
                        valuePair.ParentXmlId = SkippedReasonsXmlId;

                        // Equality is whatever ValuePairEqualityComparer defines. Contains scans
                        // the growing list for each item, so the work grows with the square of the
                        // count.
                        if (!distinctSkippedReasons.Contains(valuePair, new ValuePairEqualityComparer()))
                        {
                            distinctSkippedReasons.Add(valuePair);
                        }
                    }

                    // Example: three pairs are assigned and two are equal under the comparer, so
                    // two rows are stored. _skippedReasons still holds all three until the cache
                    // is cleared, and a reload then returns two.
                    _databaseService.InsertAllIntoTable(distinctSkippedReasons);
                }

                _skippedReasons = value;
            }
        }

        /// <summary>
        /// Parsed on every access. These fixed ids tag rows in the shared ValuePair table, and the
        /// list getters, the setters and ResetAsync all depend on them staying the same.
        /// </summary>
        public Guid SkippedReasonsXmlId => Guid.Parse("daf8253c-5595-4ca8-950f-78b77e6c8209");
        public Guid ConfigurationGroupXmlId => Guid.Parse("2cdc715f-cc00-47ba-b38f-61984a94cd4f");

        #endregion

        /// <summary>
        /// Gets any custom fields associated with a customer.
        /// </summary>
        private List<CustomField> GetCustomFields(Guid customerXmlId, List<CustomField> customFields = null)
        {
            // With no list supplied, the whole CustomField table is read for this one lookup.
            if (customFields == null)
            {
                customFields = _databaseService.GetTable<CustomField>();
            }

            return customFields.Where(customField => customField.CustomerXmlId == customerXmlId).ToList();
        }

        #region Status

        public void MarkShiftItemAsComplete(ShiftItemBase shiftItem)
        {
            // Requires shiftItem.State to be non-null. ShiftItems leaves State null for items
            // without a stored state row.
            shiftItem.State.IsCompleted = true;
            _databaseService.Update(shiftItem.State);

            // The task counter is raised only while Logon.Current is true and a shift data item
            // exists for Logon.Id.
            if (Logon.Current)
            {
                var shiftDataItem = GetShiftDataItem(Logon.Id);
                if (shiftDataItem != null)
                {
                    shiftDataItem.NumberOfTasks += 1;
                    Update(shiftDataItem);
                }
            }
        }

        #endregion

        #region Configuration

        public List<ConfigurationGroup> ConfigurationGroups
        {
            get
            {
                if (_configurationGroups == null)
                {
                    _configurationGroups = _databaseService.GetTable<ConfigurationGroup>().ToList();
                    // All configuration pairs are read in one query and then divided among the
                    // groups in memory.
                    var valuePairs = _databaseService.GetTable<ValuePair>().Where(valuePair =>
                        valuePair.ParentXmlId == ConfigurationGroupXmlId).ToList();

                    foreach (var configurationGroup in _configurationGroups)
                    {
                        // Each group is given the pairs stored under its own id.
                        configurationGroup.Value = valuePairs.Where(valuePair =>
                            valuePair.ConfigurationGroupId == configurationGroup.Id).ToList();
                    }
                }

                return _configurationGroups;
            }

            set
            {
                if (value != null)
                {
                    // Old configuration pairs and groups are removed before anything is inserted,
                    // so the assigned list replaces them completely.
                    var existingValuePairs = _databaseService.GetTable<ValuePair>()
                        .Where(valuePair => valuePair.ParentXmlId == ConfigurationGroupXmlId).ToList();

                    foreach (var existingValuePair in existingValuePairs)
                    {
                        _databaseService.DeleteFromTable(existingValuePair);
                    }

                    _databaseService.DeleteAllFromTable<ConfigurationGroup>();

                    foreach (var configurationGroup in value)
                    {
                        // Each group row is inserted before its own distinct pairs, which are
                        // tagged with both the shared parent id and the group's Id.
                        _databaseService.InsertIntoTable(configurationGroup);

                        var distinctValuePairs = new List<ValuePair>();

                        // Duplicates are only removed within one group, so equal pairs in two
                        // groups are both stored, each under its own group's id.
                        foreach (var valuePair in configurationGroup.Value)
                        {
                            valuePair.ParentXmlId = ConfigurationGroupXmlId;
                            valuePair.ConfigurationGroupId = configurationGroup.Id;

                            if (!distinctValuePairs.Contains(valuePair, new ValuePairEqualityComparer()))
                            {
                                distinctValuePairs.Add(valuePair);
                            }
                        }

                        _databaseService.InsertAllIntoTable(distinctValuePairs);
                    }
                }

                _configurationGroups = value;
            }
        }

        #endregion

        #region Features

        public Features Features
        {
            get
            {
                // Not cached: each get reads the table and builds a new Features object. Feature
                // is null when the table is empty.
                var features = new Features
                {
                    Feature = _databaseService.GetTable<Feature>().FirstOrDefault()
                };

                return features;
            }
            set
            {
                // The table is cleared first, so it holds at most one feature row. A null Feature
                // leaves it empty.
                _databaseService.DeleteAllFromTable<Feature>();
                if (value.Feature != null)
                {
                    _databaseService.InsertIntoTable(value.Feature);
                }
            }
        }

        #endregion

        #region TagWriterCheckpoint

        public List<TagWriterCheckpoint> TagWriterCheckpoints
        {
            get
                {
                // Not cached: each get reads the table again.
                return _databaseService.GetTable<TagWriterCheckpoint>().ToList();
            }
        }

        #endregion

        #region Synchronisation Actions

        public void Process(TagWriterCheckpoint tagWriterCheckpoint)
        {
            // The table is cleared before the insert, so only the most recently processed
            // checkpoint is stored, stamped with Logon.Username.
            _databaseService.DeleteAllFromTable<TagWriterCheckpoint>();

            tagWriterCheckpoint.Username = Logon.Username;
            _databaseService.InsertIntoTable(tagWriterCheckpoint);
        }

        #endregion

        #endregion
    }
}
