/*
 * Converts stored form definitions between their flat database rows and typed visual-element
 * objects, removes task types and everything beneath them, clears the shift-related tables, and
 * checks a locally stored logon. Work goes through `_databaseService`. Methods that change tables
 * also null the matching cached fields (`_shiftItems`, `_taskTypes` and others) so the next read
 * reloads from the database. `CreateVisualElement` and `CreateVisualElementBase` are inverse
 * mappings: a typed element stores its subtype-specific fields in one wide `VisualElementBase` row
 * tagged with a `VisualElementType`. The private lookup helpers filter lists the caller has
 * already loaded, so one table read can serve many lookups.
 */
using GalaSoft.MvvmLight.Messaging;
using Mango.Domain.Xml;
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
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
        /// <summary>
        /// Clears the shift, patrol, checkpoint, customer, skipped-reason and roster data. It then
        /// nulls each cached collection so later reads go back to the database instead of returning
        /// rows that were just deleted. Pass false to keep `ShiftItemState` rows while still
        /// removing the shift items themselves.
        /// </summary>
        public async Task ResetTasking(bool deleteShiftItemState = true)
        {
            // Shift items are always removed, whatever the flag says; only their state rows are
            // optional.
            await _databaseService.DeleteAllFromTableAsync<ShiftItemBase>();

            if (deleteShiftItemState)
            {
                await _databaseService.DeleteAllFromTableAsync<ShiftItemState>();
            }

            // From here on, the calls are synchronous even though the method is async, so the rest
            // of the reset runs in sequence on the calling context.
            _databaseService.DeleteAllFromTable<Patrol>();

            //Delete all checkpoints that aren't parented to a XML CheckPoint, i.e. download from server.
            foreach (var checkPoint in _databaseService.GetTable<CheckPoint>().Where(x => x.ParentType == CheckpointParentType.NotSet))
            {
                // Rows are deleted one at a time so that checkpoints with any other `ParentType`
                // stay in the table.
                _databaseService.DeleteFromTable(checkPoint);
            }

            _databaseService.DeleteAllFromTable<Customer>();

            // Only value pairs parented to `SkippedReasonsXmlId` are removed. Value pairs
            // belonging to visual elements share this table and are left alone.
            foreach (var valuePair in _databaseService.GetTable<ValuePair>().Where(valuePair => valuePair.ParentXmlId == SkippedReasonsXmlId))
            {
                _databaseService.DeleteFromTable(valuePair);
            }

            _databaseService.DeleteAllFromTable<Roster>();

            // Resetting the caches last means any read that happens during the deletes may still
            // see old cached data. Once the method completes, every listed cache is empty.
            _shiftItems = null;
            _patrols = null;
            _checkpoints = null;
            _customers = null;
            _skippedReasons = null;
            _roster = null;
        }

        /// <summary>
        /// Works out which task types to delete from a list of ids to keep. Given kept ids {A, B}
        /// and stored task types {A, C, D}, it deletes C and D. If `value` is null or empty, every
        /// task type whose origin is not `RunSheet` is deleted. Errors are passed to `Tag` and not
        /// rethrown, so the caller's await always completes normally.
        /// </summary>
        public async Task RemoveObsoleteTaskTypes(List<XmlIdReference> value)
        {
            try
            {
                var smartFormTaskTypes = await _databaseService.GetTableAsync<TaskType>();
                // Run-sheet task types are never candidates for removal, whatever ids are passed
                // in.
                smartFormTaskTypes = smartFormTaskTypes.Where(x => x.Origin != OriginType.RunSheet).ToList();
                // A null `value` makes `value?.Count > 0` compare null with 0, which is false.
                // Null is therefore treated the same as an empty list.
                if (value?.Count > 0)
                {
                    // Keeps a task type only when no reference in `value` has its `XmlId`. This
                    // costs one pass over `value` for each task type.
                    smartFormTaskTypes = smartFormTaskTypes.Where(xmlidreference => value.All(tasktype => tasktype.XmlId != xmlidreference.XmlId)).ToList();
                }
                await RemoveObsoleteTaskTypes(smartFormTaskTypes);
            }
            catch (Exception ex)
            {
                ex.Tag("RemoveObsoleteTaskTypes");
            }

        }

        /// <summary>
        /// Cascades a delete for each given task type. For each step, its visual elements go first,
        /// together with each element's value pairs and binds. Then the step's navigation choices
        /// go, then the step, and finally the task type. Children are removed before their parents,
        /// so no row is left pointing at a deleted parent. An empty list does nothing except clear
        /// the `_taskTypes` cache.
        /// </summary>
        public async Task RemoveObsoleteTaskTypes(List<TaskType> obsoleteTaskTypes)
        {
            try
            {
                var totalCountOfTaskTypes = obsoleteTaskTypes.Count;
                var countOfTaskTypes = 0;

                // The five child tables are each read once up front and then filtered in memory
                // for every task type. This avoids a database query per step or per element.
                var taskTypeSteps = _databaseService.GetTable<TaskTypeStep>();
                var visualElementBases = _databaseService.GetTable<VisualElementBase>();
                var valuePairs = _databaseService.GetTable<ValuePair>();
                var visualElementBinds = _databaseService.GetTable<VisualElementBind>();
                var taskTypeStepNavigationChoices = _databaseService.GetTable<TaskTypeStepNavigationChoice>();

                foreach (var obsoleteTaskType in obsoleteTaskTypes)
                {
                    // Counts task types processed so far; this drives the progress percentage sent
                    // after each one.
                    countOfTaskTypes++;

                    // `Where` is lazy, so the filter runs as the loop walks the list that was
                    // loaded earlier. It does not run another query.
                    var obsoleteTaskTypeSteps = taskTypeSteps.Where(step => step.TaskTypeXmlId == obsoleteTaskType.XmlId);

                    foreach (var obsoleteTaskTypeStep in obsoleteTaskTypeSteps)
                    {
                        var obsoleteVisualElements = visualElementBases.Where(veb => veb.TaskTypeStepXmlId == obsoleteTaskTypeStep.XmlId);

                        foreach (var obsoleteVisualElement in obsoleteVisualElements)
                        {
                            // This includes the element's default value pair, which is stored as a
                            // `ValuePair` flagged `IsDefault` with the element as its parent.
                            var valuePairsToDelete = valuePairs.Where(pair => pair.ParentXmlId == obsoleteVisualElement.XmlId);
                            foreach (var valuePair in valuePairsToDelete)
                            {
                                await _databaseService.DeleteFromTableAsync(valuePair);
                            }

                            // Only binds whose source is this element are removed; binds that
                            // merely target it are not matched here.
                            var visualElementBindsToDelete = visualElementBinds.Where(bind => bind.SourceVisualElementXmlId == obsoleteVisualElement.XmlId);
                            foreach (var visualElementBind in visualElementBindsToDelete)
                            {
                                await _databaseService.DeleteFromTableAsync(visualElementBind);
                            }

                            // The element row is deleted after its value pairs and binds.
                            await _databaseService.DeleteFromTableAsync(obsoleteVisualElement);
                        }

                        var taskTypeStepNavigationChoicesToDelete = taskTypeStepNavigationChoices.Where(choice => choice.TaskTypeStepXmlId == obsoleteTaskTypeStep.XmlId);
                        foreach (var taskTypeStepNavigationChoice in taskTypeStepNavigationChoicesToDelete)
                        {
                            await _databaseService.DeleteFromTableAsync(taskTypeStepNavigationChoice);
                        }

                        // The step is deleted only after its visual elements and navigation
                        // choices are gone.
                        await _databaseService.DeleteFromTableAsync(obsoleteTaskTypeStep);
                    }

                    await _databaseService.DeleteFromTableAsync(obsoleteTaskType);

                    // Integer percentage of task types done, sent after each deletion. For three
                    // task types the messages read 33%, 66% and 100%. `totalCountOfTaskTypes` is
                    // at least 1 whenever this line runs, because the loop body only runs for a
                    // non-empty list.
                    _messenger.Send($"{TermValue.RemovingSmartFormsText} {countOfTaskTypes * 100 / totalCountOfTaskTypes}%", "SAVINGPROGRESS");
                }
                // Clears the task type cache so later reads load the reduced table. If an
                // exception is thrown earlier, this line is skipped and the cache keeps the
                // removed types.
                _taskTypes = null;
            }
            catch (Exception ex)
            {
                ex.Tag("RemoveObsoleteTaskTypes");
            }
        }

        /// <summary>
        /// Returns the binds whose source is the given element. Pass a preloaded table when calling
        /// this for many elements to avoid a database read on each call; null loads the table.
        /// </summary>
        public List<VisualElementBind> GetVisualElementBinds(Guid sourceVisualElementXmlId, List<VisualElementBind> visualElementBinds = null)
        {
            if (visualElementBinds == null)
            {
                visualElementBinds = _databaseService.GetTable<VisualElementBind>();
            }

            return visualElementBinds.Where(visualElementBind =>
                visualElementBind.SourceVisualElementXmlId == sourceVisualElementXmlId).ToList();
        }

        /// <summary>
        /// Returns an element's selectable values but not its default. The default is stored as an
        /// `IsDefault` value pair under the same parent and is read separately by `GetValuePair`. A
        /// null list loads the table.
        /// </summary>
        public List<ValuePair> GetValuePairs(Guid visualElementXmlId, List<ValuePair> valuePairs = null)
        {
            if (valuePairs == null)
            {
                valuePairs = _databaseService.GetTable<ValuePair>();
            }

            return valuePairs.Where(valuePair => !valuePair.IsDefault).Where(valuePair => valuePair.ParentXmlId == visualElementXmlId).ToList();
        }

        /// <summary>
        /// Returns the element's single default value pair, or null if it has none. Unlike the
        /// public helpers, this does not load the table itself, so the caller must supply
        /// `valuePairs`.
        /// </summary>
        private ValuePair GetValuePair(Guid visualElementXmlId, List<ValuePair> valuePairs = null)
        {
            return valuePairs.Where(valuePair => valuePair.IsDefault).FirstOrDefault(valuePair => valuePair.ParentXmlId == visualElementXmlId);
        }

        /// <summary>
        /// Returns the steps belonging to one task type, in list order. The caller must pass
        /// `taskTypeSteps`; nothing is loaded here.
        /// </summary>
        private List<TaskTypeStep> GetTaskTypeSteps(Guid taskTypeXmlId, List<TaskTypeStep> taskTypeSteps = null)
        {
            return taskTypeSteps.Where(taskTypeStep =>
                    taskTypeStep.TaskTypeXmlId == taskTypeXmlId).ToList();
        }

        /// <summary>
        /// Returns the step's elements sorted by `Id` and converted to typed objects through
        /// `CreateVisualElement`. The caller must pass the element rows. A row whose type is not
        /// handled there becomes a null entry.
        /// </summary>
        private List<VisualElement> GetVisualElements(Guid taskTypeStepXmlId, List<VisualElementBase> visualElementBases = null)
        {
            return visualElementBases.Where(visualElementBase =>
                visualElementBase.TaskTypeStepXmlId == taskTypeStepXmlId).
                OrderBy(visualElementBase => visualElementBase.Id).
                Select(CreateVisualElement).
                ToList();
        }

        /// <summary>
        /// Returns the navigation choices of one step from the caller's list, in list order.
        /// </summary>
        private List<TaskTypeStepNavigationChoice> GetTaskTypeStepNavigationChoices(Guid taskTypeStepXmlId, List<TaskTypeStepNavigationChoice> taskTypeStepNavigationChoices = null)
        {
            return taskTypeStepNavigationChoices.Where(taskTypeStepNavigationChoice =>
                taskTypeStepNavigationChoice.TaskTypeStepXmlId == taskTypeStepXmlId).
                ToList();
        }

        /// <summary>
        /// Builds the typed element for a stored row. The row's `VisualElementType` chooses the
        /// subclass, `AssignBaseProperties` copies the shared fields, and the case then copies only
        /// the fields that subtype uses. A type with no case returns null. Reference-typed values,
        /// such as `Values` and `VisualElementBinds`, are assigned as-is, not copied.
        /// </summary>
        public VisualElement CreateVisualElement(VisualElementBase visualElementBase)
        {
            VisualElement visualElement = null;

            switch (visualElementBase.VisualElementType)
            {
                case VisualElementType.CheckBox:
                    visualElement = new CheckBoxVisualElement();

                    // Each case calls this before its own assignments, so every typed element
                    // carries the shared fields.
                    AssignBaseProperties(visualElementBase, visualElement);
                    (visualElement as CheckBoxVisualElement).DefaultValue = visualElementBase.DefaultBooleanValue;
                    (visualElement as CheckBoxVisualElement).Style = visualElementBase.CheckBoxStyle;

                    break;

                case VisualElementType.DateTime:
                    visualElement = new DateTimeVisualElement();

                    AssignBaseProperties(visualElementBase, visualElement);
                    (visualElement as DateTimeVisualElement).DefaultValue = visualElementBase.DefaultDateTimeValue;
                    (visualElement as DateTimeVisualElement).Type = visualElementBase.DateTimePickerType;
                    (visualElement as DateTimeVisualElement).Style = visualElementBase.DateTimeStyle;
                    (visualElement as DateTimeVisualElement).Comparator1 = visualElementBase.Comparator1;
                    (visualElement as DateTimeVisualElement).CompareTo1 = visualElementBase.CompareTo1;
                    (visualElement as DateTimeVisualElement).CompareOffset1 = visualElementBase.CompareOffset1;
                    (visualElement as DateTimeVisualElement).Comparator2 = visualElementBase.Comparator2;
                    (visualElement as DateTimeVisualElement).CompareTo2 = visualElementBase.CompareTo2;
                    (visualElement as DateTimeVisualElement).CompareOffset2 = visualElementBase.CompareOffset2;

                    break;

                case VisualElementType.TextBox:
                    visualElement = new TextBoxVisualElement();

                    AssignBaseProperties(visualElementBase, visualElement);
                    (visualElement as TextBoxVisualElement).DefaultValue = visualElementBase.DefaultStringValue;
                    (visualElement as TextBoxVisualElement).Restriction = visualElementBase.Restriction;
                    (visualElement as TextBoxVisualElement).MaxLength = visualElementBase.MaxLength;
                    (visualElement as TextBoxVisualElement).MultiLine = visualElementBase.MultiLine;
                    (visualElement as TextBoxVisualElement).AllowScannedInput = visualElementBase.AllowScannedInput;
                    (visualElement as TextBoxVisualElement).Format = visualElementBase.Format;

                    break;

                case VisualElementType.List:
                    visualElement = new ListVisualElement();

                    AssignBaseProperties(visualElementBase, visualElement);
                    (visualElement as ListVisualElement).DefaultValue = visualElementBase.DefaultValuePairValue;
                    (visualElement as ListVisualElement).Values = visualElementBase.Values;
                    (visualElement as ListVisualElement).MultiSelect = visualElementBase.MultiSelect;
                    (visualElement as ListVisualElement).Style = visualElementBase.ListStyle;
                    (visualElement as ListVisualElement).MinCount = visualElementBase.MinCount;
                    (visualElement as ListVisualElement).MaxCount = visualElementBase.MaxCount;
                    (visualElement as ListVisualElement).ValuesSource = visualElementBase.ValuesSource;

                    break;

                case VisualElementType.Signature:
                    visualElement = new SignatureVisualElement();

                    // Signature elements reuse the row's `Restriction` and `MaxLength` columns,
                    // which text boxes also use.
                    AssignBaseProperties(visualElementBase, visualElement);
                    (visualElement as SignatureVisualElement).SignatureValidationRule = visualElementBase.SignatureValidationRule;
                    (visualElement as SignatureVisualElement).SignatureValidationError = visualElementBase.SignatureValidationError;
                    (visualElement as SignatureVisualElement).Invert = visualElementBase.Invert;
                    (visualElement as SignatureVisualElement).Restriction = visualElementBase.Restriction;
                    (visualElement as SignatureVisualElement).MaxLength = visualElementBase.MaxLength;

                    break;

                // Image capture, video capture and image draw elements need only the shared
                // fields.
                case VisualElementType.ImageCapture:
                    visualElement = new ImageCaptureVisualElement();

                    AssignBaseProperties(visualElementBase, visualElement);

                    break;

                case VisualElementType.VideoCapture:
                    visualElement = new VideoCaptureVisualElement();

                    AssignBaseProperties(visualElementBase, visualElement);

                    break;

                case VisualElementType.ImageDraw:
                    visualElement = new ImageDrawVisualElement();

                    AssignBaseProperties(visualElementBase, visualElement);

                    break;

                case VisualElementType.Label:
                    visualElement = new LabelVisualElement();

                    // Labels share the `Format` column with text boxes.
                    AssignBaseProperties(visualElementBase, visualElement);
                    (visualElement as LabelVisualElement).TextValue = visualElementBase.TextValue;
                    (visualElement as LabelVisualElement).Format = visualElementBase.Format;
                    break;
                case VisualElementType.Map:
                    visualElement = new MapVisualElement();

                    // Map elements add coordinates and a mode to the shared fields.
                    AssignBaseProperties(visualElementBase, visualElement);

                    (visualElement as MapVisualElement).Latitude = visualElementBase.Latitude;
                    (visualElement as MapVisualElement).Longitude = visualElementBase.Longitude;
                    (visualElement as MapVisualElement).MapMode = visualElementBase.MapMode;
                    break;
            }

            return visualElement;
        }

        /// <summary>
        /// Copies the fields common to every element type from the row to the typed object. The
        /// object initializer in `CreateVisualElementBase` performs the same copy in the other
        /// direction. A field added to one of these methods needs the matching change in the other
        /// for values to survive a round trip.
        /// </summary>
        private static void AssignBaseProperties(VisualElementBase visualElementBase, VisualElement visualElement)
        {
            visualElement.XmlId = visualElementBase.XmlId;
            visualElement.Title = visualElementBase.Title;
            visualElement.Prompt = visualElementBase.Prompt;
            visualElement.ReportText = visualElementBase.ReportText;
            visualElement.ValidationRule = visualElementBase.ValidationRule;
            visualElement.ValidationError = visualElementBase.ValidationError;
            visualElement.Visible = visualElementBase.Visible;
            visualElement.ChainForwardXmlId = visualElementBase.ChainForwardXmlId;
            visualElement.ChainXmlId = visualElementBase.ChainXmlId;
            visualElement.VisualElementBinds = visualElementBase.VisualElementBinds;
            visualElement.Track = visualElementBase.Track;
            visualElement.Parenthesise = visualElementBase.Parenthesise;
            visualElement.CreateBlankResponse = visualElementBase.CreateBlankResponse;
            visualElement.AddToResponses = visualElementBase.AddToResponses;
            visualElement.ChainPrefix = visualElementBase.ChainPrefix;
            visualElement.ChainSuffix = visualElementBase.ChainSuffix;
            visualElement.ChainOperation = visualElementBase.ChainOperation;
            visualElement.Sequence = visualElementBase.Sequence;
            visualElement.LookupKey = visualElementBase.LookupKey;
        }

        /// <summary>
        /// Flattens a typed element into one storable row. Shared fields are set in the
        /// initializer. The first matching `is` test then copies the subtype's fields and sets
        /// `VisualElementType`, which `CreateVisualElement` later uses to pick the subclass. For a
        /// subclass not listed here, only the shared fields are set and `VisualElementType` keeps
        /// its default value.
        /// </summary>
        public VisualElementBase CreateVisualElementBase(VisualElement visualElement)
        {
            var visualElementBase = new VisualElementBase
            {
                XmlId = visualElement.XmlId,
                Title = visualElement.Title,
                Prompt = visualElement.Prompt,
                ReportText = visualElement.ReportText,
                ValidationRule = visualElement.ValidationRule,
                ValidationError = visualElement.ValidationError,
                Visible = visualElement.Visible,
                ChainForwardXmlId = visualElement.ChainForwardXmlId,
                ChainXmlId = visualElement.ChainXmlId,
                VisualElementBinds = visualElement.VisualElementBinds,
                Track = visualElement.Track,
                Parenthesise = visualElement.Parenthesise,
                CreateBlankResponse = visualElement.CreateBlankResponse,
                AddToResponses = visualElement.AddToResponses,
                ChainPrefix = visualElement.ChainPrefix,
                ChainSuffix = visualElement.ChainSuffix,
                ChainOperation = visualElement.ChainOperation,
                Sequence = visualElement.Sequence,
                LookupKey = visualElement.LookupKey
            };

            if (visualElement is CheckBoxVisualElement checkBoxVisualElement)
            {
                visualElementBase.DefaultBooleanValue = checkBoxVisualElement.DefaultValue;
                visualElementBase.CheckBoxStyle = checkBoxVisualElement.Style;
                visualElementBase.VisualElementType = VisualElementType.CheckBox;
            }
            else if (visualElement is TextBoxVisualElement textBoxVisualElement)
            {
                visualElementBase.DefaultStringValue = textBoxVisualElement.DefaultValue;
                visualElementBase.Restriction = textBoxVisualElement.Restriction;
                visualElementBase.MaxLength = textBoxVisualElement.MaxLength;
                visualElementBase.MultiLine = textBoxVisualElement.MultiLine;
                visualElementBase.AllowScannedInput = textBoxVisualElement.AllowScannedInput;
                visualElementBase.VisualElementType = VisualElementType.TextBox;
                visualElementBase.Format = textBoxVisualElement.Format;
            }
            else if (visualElement is ListVisualElement listVisualElement)
            {
                // The list's default `ValuePair` object itself is put on the row and changed.
                // `IsDefault` marks it so `GetValuePairs` leaves it out and `GetValuePair` finds
                // it, and `ParentXmlId` ties it to this element. When there is no default,
                // `DefaultValuePairValue` is left unset.
                if (listVisualElement.DefaultValue != null)
                {
                    visualElementBase.DefaultValuePairValue = listVisualElement.DefaultValue;
                    visualElementBase.DefaultValuePairValue.IsDefault = true;
                    visualElementBase.DefaultValuePairValue.ParentXmlId = visualElement.XmlId;
                }

                visualElementBase.Values = listVisualElement.Values;
                visualElementBase.MultiSelect = listVisualElement.MultiSelect;
                visualElementBase.ListStyle = listVisualElement.Style;
                visualElementBase.VisualElementType = VisualElementType.List;
                visualElementBase.MinCount = listVisualElement.MinCount;
                visualElementBase.MaxCount = listVisualElement.MaxCount;
                visualElementBase.ValuesSource = listVisualElement.ValuesSource;
            }
            else if (visualElement is SignatureVisualElement signatureVisualElement)
            {
                visualElementBase.SignatureValidationRule = signatureVisualElement.SignatureValidationRule;
                visualElementBase.SignatureValidationError = signatureVisualElement.SignatureValidationError;
                visualElementBase.Invert = signatureVisualElement.Invert;
                visualElementBase.Restriction = signatureVisualElement.Restriction;
                visualElementBase.MaxLength = signatureVisualElement.MaxLength;
                visualElementBase.VisualElementType = VisualElementType.Signature;
            }
            else if (visualElement is DateTimeVisualElement dateTimeVisualElement)
            {
                visualElementBase.DefaultDateTimeValue = dateTimeVisualElement.DefaultValue;
                visualElementBase.DateTimePickerType = dateTimeVisualElement.Type;
                visualElementBase.DateTimeStyle = dateTimeVisualElement.Style;
                visualElementBase.Comparator1 = dateTimeVisualElement.Comparator1;
                visualElementBase.CompareTo1 = dateTimeVisualElement.CompareTo1;
                visualElementBase.CompareOffset1 = dateTimeVisualElement.CompareOffset1;
                visualElementBase.Comparator2 = dateTimeVisualElement.Comparator2;
                visualElementBase.CompareTo2 = dateTimeVisualElement.CompareTo2;
                visualElementBase.CompareOffset2 = dateTimeVisualElement.CompareOffset2;
                visualElementBase.VisualElementType = VisualElementType.DateTime;
            }
            else if (visualElement is ImageCaptureVisualElement)
            {
                visualElementBase.VisualElementType = VisualElementType.ImageCapture;
            }
            else if (visualElement is VideoCaptureVisualElement)
            {
                visualElementBase.VisualElementType = VisualElementType.VideoCapture;
            }
            else if (visualElement is ImageDrawVisualElement)
            {
                visualElementBase.VisualElementType = VisualElementType.ImageDraw;
            }
            else if (visualElement is LabelVisualElement labelVisualElement)
            {
                visualElementBase.TextValue = labelVisualElement.TextValue;
                visualElementBase.VisualElementType = VisualElementType.Label;
                visualElementBase.Format = labelVisualElement.Format;
            }
            else if (visualElement is MapVisualElement mapVisualElement)
            {
                visualElementBase.Latitude = mapVisualElement.Latitude;
                visualElementBase.Longitude = mapVisualElement.Longitude;
                visualElementBase.MapMode = mapVisualElement.MapMode;
                visualElementBase.VisualElementType = VisualElementType.Map;
            }

            return visualElementBase;
        }

        /// <summary>
        /// Checks the given credentials against the first `Logon` row only. Any other rows are
        /// never consulted. With no stored row it returns false. Otherwise all three strings must
        /// match exactly, with case-sensitive ordinal equality through string `==`.
        /// </summary>
        public bool LocalLogon(string accountKey, string username, string password)
        {
            var logon = _databaseService.GetTable<Logon>().FirstOrDefault();

            // With no stored logon there is nothing to compare, so offline sign-in fails.
            if (logon == null) return false;

            return logon.AccountKey == accountKey && logon.Username == username && logon.Password == password;
        }
    }
}
