/*
 * Turns field actions into queued upload records: task lifecycle events, answers to task steps,
 * shift item and checkpoint events, GPS trail points and task type definitions. Each public Raise
 * method calls a private builder that fills the common header (an id from the guid provider,
 * device identifier, login name, a time and a GPS reading). AddTaskingResponse wraps most single
 * actions in a one-response Tasking document, serializes it and adds it to a list, and
 * SaveResponses inserts each list item as a TaskingResponse row. Step answers are gathered into
 * one shared Tasking document, and task type definitions are also written out to a file.
 * GetTaskingResponses, GetTaskingResponseCount and DeleteTaskingResponse read, count and remove
 * the queued rows.
 */
using Mango.Domain.Xml;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Providers.Interfaces;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// Its only state is the readonly services set in the constructor, so each Raise call builds
    /// its records from what those services report at the moment of the call.
    /// </summary>
    public class TaskingResponseService : ITaskingResponseService
    {
        /// <summary>
        /// Supplies Logon.Username for every header, Insert for signature images, and
        /// AppInForeground and Config.GpsMode for the trail refresh decision.
        /// </summary>
        private readonly IModelService _modelService;
        /// <summary>
        /// Holds the TaskingResponse queue table that this class inserts into, reads in Id order,
        /// counts and deletes from.
        /// </summary>
        private readonly IDatabaseService _databaseService;
        /// <summary>
        /// Its UniqueIdentifier is copied into the Device field of every response header.
        /// </summary>
        private readonly IClientDevice _clientDevice;
        /// <summary>
        /// Read by CreateGps for every response; Populate is awaited only in
        /// RaiseSnailTrailResponse.
        /// </summary>
        private readonly IExtendedGeoLocationProvider _geoLocationProvider;
        private readonly IXmlValidatorService _xmlValidatorService;
        /// <summary>
        /// Time source for every header date and for the task schedule date; the map result in
        /// CreateResult uses DateTime.Now instead.
        /// </summary>
        private readonly IDateTimeProvider _dateTimeProvider;
        /// <summary>
        /// CurrentGuid gives each response its XmlId; SignatureValueGuid gives the id that links a
        /// signature result to its stored image.
        /// </summary>
        private readonly IGuidProvider _guidProvider;
        /// <summary>
        /// Used only by WriteXmlToFile, for the extra copy of task type XML.
        /// </summary>
        private readonly IExternalFileService _externalFileService;

        /// <summary>
        /// Dependencies are stored as given, with no null checks, so a missing service shows up
        /// only when a method first uses it.
        /// </summary>
        public TaskingResponseService(IModelService modelService, IDatabaseService databaseService, IClientDevice clientDevice, IExtendedGeoLocationProvider geoLocationProvider, IXmlValidatorService xmlValidatorService, IDateTimeProvider dateTimeProvider, IGuidProvider guidProvider, IExternalFileService externalFileService)
        {
            _modelService = modelService;
            _databaseService = databaseService;
            _clientDevice = clientDevice;
            _geoLocationProvider = geoLocationProvider;
            _xmlValidatorService = xmlValidatorService;
            _dateTimeProvider = dateTimeProvider;
            _guidProvider = guidProvider;
            _externalFileService = externalFileService;
        }

        /// <summary>
        /// The response XmlId comes from the guid provider, while taskXmlId is the caller's id for
        /// the new task, so the queued row is found by taskXmlId rather than by the response id.
        /// </summary>
        public void RaiseUnplannedTaskResponse(Guid taskTypeXmlId, Guid taskXmlId, string title, Guid? shiftItemXmlId = null)
        {
            SaveResponses(CreateUnplannedTaskResponse(taskTypeXmlId, taskXmlId, title, shiftItemXmlId));
        }

        /// <summary>
        /// Null or empty lists are ignored; each response becomes its own row, inserted in list
        /// order.
        /// </summary>
        private void SaveResponses(List<TaskingResponse> taskingResponses)
        {
            // The guard lets callers hand over a builder's result directly; only
            // CreateSnailTrailResponse can return null, and its caller checks for that itself.
            if (taskingResponses != null)
            {
                foreach (var response in taskingResponses)
                {
                    // No transaction is opened here, so if one insert throws, rows inserted
                    // earlier in the same list stay saved.
                    _databaseService.InsertIntoTable(response);
                }
            }
        }

        /// <summary>
        /// An unplanned task is raised on the spot, so it is scheduled for now, unplanned, with a
        /// fixed expected duration of 15 and priority 1.
        /// </summary>
        private List<TaskingResponse> CreateUnplannedTaskResponse(Guid taskTypeXmlId, Guid taskXmlId, string title, Guid? shiftItemXmlId = null)
        {
            // Starts empty; AddTaskingResponse appends the one row and hands back this same list.
            var responses = new List<TaskingResponse>();

            // Header fields shared by every response: XmlId, device, login name, creation time and
            // the current GPS reading.
            var response = new UnplannedTaskResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                DateCreated = _dateTimeProvider.DateTime,
                Gps = CreateGps(),
            };

            // The embedded Task uses the caller's taskXmlId, and so does the queued row below, so
            // the task and its row share one id, separate from the response's own XmlId.
            response.Task = new Mango.Domain.Xml.Task
            {
                XmlId = taskXmlId,
                TaskTypeXmlId = taskTypeXmlId,
                Title = title,
                ScheduleDate = _dateTimeProvider.DateTime,
                ExpectedDuration = 15,
                Planned = false,
                Priority = 1
            };

            // The shift item link is only set when one is given, leaving the Task's default
            // otherwise.
            if (shiftItemXmlId.HasValue)
            {
                response.Task.ShiftItemXmlId = shiftItemXmlId.Value;
            }

            // Gives a list with exactly one row whose Xml is a Tasking document holding this one
            // UnplannedTaskResponse.
            return AddTaskingResponse(response, responses, taskXmlId);
        }

        /// <summary>
        /// Reads whatever the location provider last held; it does not refresh the fix, so the
        /// position may be older than the record time.
        /// </summary>
        private Mango.Domain.Xml.Gps CreateGps()
        {
            // Built fresh on every call, so each response holds its own copy of the coordinates
            // and the time taken from the provider's Timestamp.
            return new Mango.Domain.Xml.Gps
            {
                Lat = _geoLocationProvider.Latitude,
                Long = _geoLocationProvider.Longitude,
                Time = _geoLocationProvider.Timestamp.DateTime
            };
        }

        /// <summary>
        /// Records every answer of a task's steps, apart from the cancel step, as a single queued
        /// record.
        /// </summary>
        public void RaiseStepResponse(Guid taskXmlId, Guid cancelStepXmlId, IEnumerable<TaskTypeStepViewModel> steps)
        {
            // Receives exactly one row, however many steps or elements are answered.
            var responses = new List<TaskingResponse>();

            // Responses starts as an empty list so CreateStepResponse can add to it without a null
            // check.
            var tasking = new Mango.Domain.Xml.Tasking { Responses = new List<GenericResponse>() };

            // Steps are ordered by Sequence so their responses appear in the XML in step order,
            // whatever order the caller passed.
            foreach (var step in steps.OrderBy(vm => vm.Sequence))
            {
                // The cancel step and steps not flagged AddToResponses contribute nothing.
                if (step.XmlId != cancelStepXmlId && step.AddToResponses)
                    CreateStepResponse(taskXmlId, step, tasking);
            }

            // All step answers go into one Tasking document and one queued row, even when no step
            // added a response, in which case an empty Responses list is still saved.
            var xml = XmlSerializationUtilities.ToXml<Mango.Domain.Xml.Tasking>(tasking);

            // The row is keyed by the task, so step answers can be counted per task with a
            // predicate on TaskXmlId.
            responses.Add(new TaskingResponse
            {
                Xml = xml,
                TaskXmlId = taskXmlId
            });

            // Saving goes through the same path as the single-action responses, giving one insert
            // for this one row.
            SaveResponses(responses);
        }

        /// <summary>
        /// Appends one TaskTypeStepResponse to the shared tasking for each element that has both
        /// flags set, in the order VisualElements yields them; elements are not sorted the way the
        /// steps are.
        /// </summary>
        private void CreateStepResponse(Guid taskXmlId, TaskTypeStepViewModel step, Mango.Domain.Xml.Tasking tasking)
        {
            foreach (var visualElement in step.VisualElements)
            {
                if (visualElement.ShouldCreateResponse && visualElement.AddToResponses)
                {
                    // List boxes go through CreateResults, which can emit a Results element with
                    // one Result per selected item; every other element type yields a single
                    // Result.
                    var result = visualElement.IsListBox ? CreateResults(visualElement) : CreateResult(visualElement, taskXmlId);

                    // Each element gets its own XmlId, time and GPS reading. Value holds the
                    // result as XML markup text from XElement.ToString, so a text box answer
                    // becomes a string like <Result Key="..." Value="abc" /> inside the step
                    // response.
                    var response = new TaskTypeStepResponse
                    {
                        XmlId = _guidProvider.CurrentGuid,
                        Device = _clientDevice.UniqueIdentifier,
                        LoginName = _modelService.Logon.Username,
                        TaskXmlId = taskXmlId,
                        StepXmlId = step.XmlId,
                        DateCarriedOut = _dateTimeProvider.DateTime,
                        Value = result.ToString(),
                        Gps = CreateGps(),
                    };

                    // Adding to the caller's tasking is what gathers every step's answers into the
                    // one document that RaiseStepResponse serializes.
                    tasking.Responses.Add(response);
                }
            }
        }

        /// <summary>
        /// Key is always set from the element's XmlId, and the flag checks run in order, so the
        /// first true flag decides the shape. If no flag matches, or a picker, color toggle or
        /// autocomplete has no ValuePair, the result carries only the Key.
        /// </summary>
        private XElement CreateResult(VisualElementViewModel visualElement, Guid taskXmlId)
        {
            var response = new XElement("Result");

            response.Add(new XAttribute("Key", visualElement.XmlId));

            if (visualElement.IsTextBox)
            {
                response.Add(new XAttribute("Value", visualElement.StringValue));
            }
            else if (visualElement.IsPicker)
            {
                if (visualElement.ValuePair != null)
                {
                    response.Add(new XAttribute("Value", visualElement.ValuePair.Value));
                }
            }
            else if (visualElement.IsImageCapture)
            {
                if (!string.IsNullOrEmpty(visualElement.PhotoAsBase64String))
                {
                    // Media results use a child element instead of a Value attribute; the MimeType
                    // is the fixed text shown here and is not taken from the element, and the
                    // base64 text is embedded as given.
                    var el = new XElement("ImageCaptureVisualElementResult");
                    el.Add(new XAttribute("MimeType", "image/jpeg"));
                    el.Add(new XAttribute("Content", visualElement.PhotoAsBase64String));
                    response.Add(el);
                }
            }
            else if (visualElement.IsVideoCapture)
            {
                if (!string.IsNullOrEmpty(visualElement.VideoAsBase64String))
                {
                    // Same shape as the image branch, built in one expression, with the video MIME
                    // type.
                    response.Add(new XElement("VideoCaptureVisualElementResult", new XAttribute("MimeType", "video/mp4"), new XAttribute("Content", visualElement.VideoAsBase64String)));
                }
            }
            else if (visualElement.IsCheckBox)
            {
                // An unset answer counts as false, so this always writes a Value; XAttribute
                // formats a bool in lowercase, so a ticked box gives Value="true".
                response.Add(visualElement.BooleanValue.HasValue ? new XAttribute("Value", visualElement.BooleanValue.Value) : new XAttribute("Value", false));
            }
            else if (visualElement.IsPassFailCheckBox)
            {
                // Same rule as the plain check box: no answer is recorded as false.
                response.Add(visualElement.BooleanValue.HasValue ? new XAttribute("Value", visualElement.BooleanValue.Value) : new XAttribute("Value", false));
            }
            else if (visualElement.IsPassFailNotApplicableCheckBox)
            {
                // CheckBoxValue is written as it stands, with no substitution for an unset value
                // as in the two branches above.
                response.Add(new XAttribute("Value", visualElement.CheckBoxValue));
            }
            else if (visualElement.IsSignature)
            {
                // The signature is serialized, stripped of namespaces and embedded as escaped text
                // inside the Signature element, not as child XML; the image itself goes to a
                // separate SignatureValue row referenced by id.
                var signature = XElement.Parse(XmlSerializationUtilities.ToXml<Model.XmlSignature>(visualElement.GetXmlSignature())).RemoveAllNamespaces();

                // Passing the string as content makes XElement escape it, so the markup is stored
                // as text, for example &lt;XmlSignature&gt; rather than a child element.
                var signatureElement = new XElement("Signature", signature.ToString());

                // Signatory records the name entered for the signature alongside the serialized
                // signature.
                signatureElement.Add(new XAttribute("Signatory", visualElement.SignatureName));

                // A failure to store the signature image is tagged and swallowed, so the Signature
                // element is still added, just without the SignatureValueXmlId attribute.
                try
                {
                    // The id is read once so the stored SignatureValue and the attribute in the
                    // result carry the same value.
                    var signatureValueXmlId = _guidProvider.SignatureValueGuid;

                    // The image goes through the model service, not the queue table, keyed by the
                    // shared id and by the task so it can be matched to this result.
                    _modelService.Insert(new SignatureValue
                    {
                        XmlId = signatureValueXmlId,
                        SignatureAsBase64String = visualElement.SignatureAsBase64String,
                        TaskXmlId = taskXmlId
                    });

                    // Reached only when Insert did not throw, so the link is present only when the
                    // image row exists.
                    signatureElement.Add(new XAttribute("SignatureValueXmlId", signatureValueXmlId));
                }
                catch (Exception e)
                {
                    // The exception stops here; the result keeps its Signature element without the
                    // link attribute.
                    e.Tag("CreateResult");
                }

                response.Add(signatureElement);
            }
            else if (visualElement.IsDateTime)
            {
                // The "s" format gives the yyyy-MM-ddTHH:mm:ss pattern with no fractional seconds
                // and no time zone.
                response.Add(new XAttribute("Value", visualElement.DateTimeValue.ToString("s")));
            }
            else if (visualElement.IsColorToggle)
            {
                if (visualElement.ValuePair != null)
                {
                    response.Add(new XAttribute("Value", visualElement.ValuePair.Value));
                }
            }
            else if (visualElement.IsLabel)
            {
                // This writes back to the view model, so building the response changes the
                // element's TextValue from null to empty as a side effect.
                if (string.IsNullOrEmpty(visualElement.TextValue))
                    visualElement.TextValue = string.Empty;

                // After the normalization above, a label always yields a Value attribute, even an
                // empty one.
                response.Add(new XAttribute("Value", visualElement.TextValue));
            }
            else if (visualElement.IsAutoComplete)
            {
                if (visualElement.ValuePair != null)
                {
                    response.Add(new XAttribute("Value", visualElement.ValuePair.Value));
                }
            }
            else if (visualElement.IsMap)
            {
                // The map value uses the device clock via DateTime.Now, not the injected date-time
                // provider, so it is not controlled by that provider.
                var gps = new Model.Gps
                {
                    Coordinate = new Coordinate
                    {
                        Lat = visualElement.Latitude,
                        Long = visualElement.Longitude
                    },
                    Time = DateTime.Now,
                };

                // The map result is stored as a JSON string inside an XML attribute.
                response.Add(new XAttribute("Value", gps.ToJson()));
            }

            // Returned unserialized; CreateStepResponse turns it into text via ToString.
            return response;
        }

        /// <summary>
        /// Static because it reads only the element. Two selected pairs with values A and B give
        /// &lt;Results&gt; holding two &lt;Result Key="..."&gt; elements, each wrapping a &lt;Value
        /// Value="A"/&gt; child, so multi-select values sit in child elements, while the
        /// single-pair and empty cases use a Value attribute.
        /// </summary>
        private static XElement CreateResults(VisualElementViewModel visualElement)
        {
            XElement response;

            // A single selected pair wins over the multi-select list; only when it is null are
            // SelectedValuePairs consulted.
            if (visualElement.ValuePair != null)
            {
                response = new XElement("Result");

                response.Add(new XAttribute("Key", visualElement.XmlId));

                response.Add(new XAttribute("Value", visualElement.ValuePair.Value));

            }
            else if (visualElement.SelectedValuePairs.Count > 0)
            {
                // The wrapper is named Results, plural, so the outer element's name tells a reader
                // whether a list follows.
                response = new XElement("Results");

                foreach (var v in visualElement.SelectedValuePairs)
                {
                    var r = new XElement("Result");

                    r.Add(new XAttribute("Key", visualElement.XmlId));

                    // Each selected pair repeats the same Key, the list box's XmlId, on its own
                    // Result.
                    var x = new XElement("Value");

                    x.Add(new XAttribute("Value", v.Value));

                    r.Add(x);

                    response.Add(r);
                }
            }
            else
            {
                // With nothing selected a Result is still produced, with an empty Value, so an
                // unanswered list box still records its key.
                response = new XElement("Result");

                response.Add(new XAttribute("Key", visualElement.XmlId));

                response.Add(new XAttribute("Value", string.Empty));
            }

            return response;
        }

        /// <summary>
        /// Queues one row holding a TaskCompletionResponse, keyed by the task.
        /// </summary>
        public void RaiseTaskCompletionResponse(Guid taskXmlId)
        {
            SaveResponses(CreateTaskCompletionResponse(taskXmlId));
        }

        private List<TaskingResponse> CreateTaskCompletionResponse(Guid taskXmlId)
        {
            var taskingResponses = new List<TaskingResponse>();

            // DateCompleted takes the provider time at the moment the row is built.
            var response = new TaskCompletionResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                DateCompleted = _dateTimeProvider.DateTime,
                TaskXmlId = taskXmlId,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, taskXmlId);
        }

        /// <summary>
        /// Final completion is its own response type and its own row, separate from the completion
        /// recorded by RaiseTaskCompletionResponse.
        /// </summary>
        public void RaiseTaskFinalCompletionResponse(Guid taskXmlId)
        {
            SaveResponses(CreateTaskFinalCompletionResponse(taskXmlId));
        }

        private List<TaskingResponse> CreateTaskFinalCompletionResponse(Guid taskXmlId)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new TaskFinalCompletionResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                DateFinalCompleted = _dateTimeProvider.DateTime,
                TaskXmlId = taskXmlId,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, taskXmlId);
        }

        /// <summary>
        /// Only Responses is set; TaskTypes stays at its default, which keeps action documents
        /// apart from task type documents.
        /// </summary>
        private static Mango.Domain.Xml.Tasking CreateTaskingWithResponse(GenericResponse genericResponse)
        {
            return new Mango.Domain.Xml.Tasking
            {
                Responses = new List<GenericResponse>
                {
                    genericResponse
                }
            };
        }

        /// <summary>
        /// Queues one row holding a TaskCancellationResponse, keyed by the task.
        /// </summary>
        public void RaiseTaskCancellationResponse(Guid taskXmlId)
        {
            SaveResponses(CreateTaskCancellationResponse(taskXmlId));
        }

        private List<TaskingResponse> CreateTaskCancellationResponse(Guid taskXmlId)
        {
            var taskingResponses = new List<TaskingResponse>();

            // DateCancelled stamps the moment of cancellation, with the rest of the header filled
            // like the other task responses.
            var response = new TaskCancellationResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                DateCancelled = _dateTimeProvider.DateTime,
                TaskXmlId = taskXmlId,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, taskXmlId);
        }

        /// <summary>
        /// Wraps one response in its own Tasking document and appends it as a single row; returns
        /// the same list it was given.
        /// </summary>
        private List<TaskingResponse> AddTaskingResponse(GenericResponse genericResponse, List<TaskingResponse> taskingResponses, Guid taskXmlId)
        {
            // Each action is serialized on its own so each queued row is an independent upload.
            var xml = XmlSerializationUtilities.ToXml<Mango.Domain.Xml.Tasking>(CreateTaskingWithResponse(genericResponse));

            // The row stores only the XML and the task key; its Id is not set here, so the
            // ordering in GetTaskingResponses rests on the database.
            taskingResponses.Add(new TaskingResponse
            {
                Xml = xml,
                TaskXmlId = taskXmlId
            });

            // Builders return this value directly, so each gives a list with one more row than it
            // was given, which is one row for each builder here.
            return taskingResponses;
        }

        /// <summary>
        /// Ordered by Id so uploads follow the order responses were queued.
        /// </summary>
        public List<TaskingResponse> GetTaskingResponses()
        {
            // ToList loads the rows up front, so a caller can delete rows while going through the
            // returned list without changing it.
            return _databaseService.GetTable<TaskingResponse>().OrderBy(r => r.Id).ToList();
        }

        public void DeleteTaskingResponse(TaskingResponse taskingResponse)
        {
            // Removes a single row; callers pass rows taken from GetTaskingResponses.
            _databaseService.DeleteFromTable(taskingResponse);
        }

        /// <summary>
        /// Without a predicate SQLite counts the rows; with one, the Func forces every row to be
        /// loaded and filtered in memory.
        /// </summary>
        public int GetTaskingResponseCount(Func<TaskingResponse, bool> predicate = null)
        {
            if (predicate == null)
            {
                return _databaseService.GetTable<TaskingResponse>().Count();
            }

            // For example, passing r => r.TaskXmlId == Guid.Empty counts the shift item and trail
            // rows, since their builders pass Guid.Empty as the task key.
            return _databaseService.GetTable<TaskingResponse>().Count(predicate);
        }

        /// <summary>
        /// Queues one checkpoint row with Activity "Skipped" and the chosen reason as its Value.
        /// </summary>
        public void RaiseCheckpointSkippedResponse(ShiftItemBase shiftItem, ValuePair skippedReason)
        {
            SaveResponses(CreateCheckpointSkippedReasonResponse(shiftItem, skippedReason));
        }

        /// <summary>
        /// Queues one checkpoint row with Activity "Scanned" and the scanned checkpoint's code.
        /// </summary>
        public void RaiseCheckpointScannedResponse(ShiftItemBase shiftItem, CheckPoint checkpoint)
        {
            SaveResponses(CreateCheckpointScannedResponse(shiftItem, checkpoint));
        }

        private List<TaskingResponse> CreateCheckpointSkippedReasonResponse(ShiftItemBase shiftItem, ValuePair skippedReason)
        {
            var taskingResponses = new List<TaskingResponse>();

            // Skipped, Scanned, TravellingTo, TravelCancelled, Arrived and Departed share this
            // response type and differ only by the Activity text.
            var response = new CheckpointShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Activity = "Skipped",
                Value = skippedReason,
                Gps = CreateGps(),
            };

            // Shift-item responses are not tied to a task, so the row's TaskXmlId is Guid.Empty.
            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        /// <summary>
        /// Unlike the other checkpoint builders it sets CheckPointCode and leaves Value unset.
        /// </summary>
        private List<TaskingResponse> CreateCheckpointScannedResponse(ShiftItemBase shiftItem, CheckPoint checkpoint)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new CheckpointShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                CallTime = _dateTimeProvider.DateTime,
                CheckPointCode = checkpoint.CheckPointCode,
                Activity = "Scanned",
                Gps = CreateGps(),
            };

            // A scan may happen outside any shift item, so ShiftItemXmlId is only set when one is
            // given; the checkpoint itself must not be null.
            if (shiftItem != null)
                response.ShiftItemXmlId = shiftItem.XmlId;

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        /// <summary>
        /// The PIN is passed through as given, with no check here.
        /// </summary>
        public void RaiseCheckCallResponse(ShiftItemBase shiftItem, string pin)
        {
            SaveResponses(CreateCheckCallResponse(shiftItem, pin));
        }

        /// <summary>
        /// Queues one CheckCallShiftItemResponse; shiftItem must not be null because its XmlId is
        /// read in the header.
        /// </summary>
        private List<TaskingResponse> CreateCheckCallResponse(ShiftItemBase shiftItem, string pin)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new CheckCallShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                PIN = pin,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        public void RaiseCheckpointTravellingToResponse(ShiftItemBase shiftItem)
        {
            SaveResponses(CreateCheckpointTravellingToResponse(shiftItem));
        }

        /// <summary>
        /// Activity "TravellingTo" marks the start of travel to the shift item.
        /// </summary>
        private List<TaskingResponse> CreateCheckpointTravellingToResponse(ShiftItemBase shiftItem)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new CheckpointShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Activity = "TravellingTo",
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        public void RaiseCheckpointTravelCancelledResponse(ShiftItemBase shiftItem)
        {
            SaveResponses(CreateCheckpointTravelCancelledResponse(shiftItem));
        }

        /// <summary>
        /// Activity "TravelCancelled" marks travel to the shift item being abandoned.
        /// </summary>
        private List<TaskingResponse> CreateCheckpointTravelCancelledResponse(ShiftItemBase shiftItem)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new CheckpointShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Activity = "TravelCancelled",
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        public void RaiseCheckpointArrivedResponse(ShiftItemBase shiftItem)
        {
            SaveResponses(CreateCheckpointArrivedResponse(shiftItem));
        }

        /// <summary>
        /// Activity "Arrived" marks reaching the shift item.
        /// </summary>
        private List<TaskingResponse> CreateCheckpointArrivedResponse(ShiftItemBase shiftItem)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new CheckpointShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Activity = "Arrived",
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        public void RaiseCheckpointDepartedResponse(ShiftItemBase shiftItem)
        {
            SaveResponses(CreateCheckpointDepartedResponse(shiftItem));
        }

        /// <summary>
        /// Activity "Departed" marks leaving the shift item.
        /// </summary>
        private List<TaskingResponse> CreateCheckpointDepartedResponse(ShiftItemBase shiftItem)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new CheckpointShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Activity = "Departed",
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        /// <summary>
        /// Queues one TaskFinalCancellationResponse row, separate from the plain cancellation
        /// response.
        /// </summary>
        public void RaiseTaskFinalCancellationResponse(Guid taskXmlId)
        {
            SaveResponses(CreateTaskFinalCancellationResponse(taskXmlId));
        }

        private List<TaskingResponse> CreateTaskFinalCancellationResponse(Guid taskXmlId)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new TaskFinalCancellationResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                DateFinalCancelled = _dateTimeProvider.DateTime,
                TaskXmlId = taskXmlId,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, taskXmlId);
        }

        /// <summary>
        /// Only TaskTypes is set, so these documents carry definitions and no Responses.
        /// </summary>
        private static Mango.Domain.Xml.Tasking CreateTaskingWithTaskTypes(List<TaskType> taskTypes)
        {
            return new Mango.Domain.Xml.Tasking
            {
                TaskTypes = taskTypes
            };
        }

        /// <summary>
        /// Task type rows carry no TaskXmlId. Errors in serializing, saving or writing are tagged
        /// and swallowed, so the caller never sees them.
        /// </summary>
        public void RaiseTaskTypeResponse(TaskType taskType)
        {
            try
            {
                // A single task type is wrapped in a one-item list so both task type paths produce
                // the same document shape.
                var xml = XmlSerializationUtilities.ToXml<Mango.Domain.Xml.Tasking>(CreateTaskingWithTaskTypes(new List<TaskType> { taskType }));

                var taskingResponses = new List<TaskingResponse>
                {
                    new TaskingResponse
                    {
                        // Only Xml is set, so the row carries the default task key, which a
                        // TaskXmlId predicate in GetTaskingResponseCount treats as no task.
                        Xml = xml
                    }
                };

                SaveResponses(taskingResponses);

                // The file is written only after the row is saved; the write is fire-and-forget,
                // so this returns before the file exists.
                WriteXmlToFile(xml);
            }
            catch (Exception e)
            {
                e.Tag("RaiseTaskTypeResponse");
            }
        }

        /// <summary>
        /// The whole list is serialized into one document and one row, and the same XML is also
        /// written to a file, as with a single task type.
        /// </summary>
        public void RaiseTaskTypesResponse(List<TaskType> taskTypes)
        {
            try
            {
                var xml = XmlSerializationUtilities.ToXml<Mango.Domain.Xml.Tasking>(CreateTaskingWithTaskTypes(taskTypes));

                var taskingResponses = new List<TaskingResponse>
                {
                    new TaskingResponse
                    {
                        Xml = xml
                    }
                };

                SaveResponses(taskingResponses);

                // Reached only if serializing and saving did not throw, so a failed save leaves no
                // file.
                WriteXmlToFile(xml);
            }
            catch (Exception e)
            {
                // As in RaiseTaskTypeResponse, the error goes no further than this method.
                e.Tag("RaiseTaskTypesResponse");
            }
        }

        /// <summary>
        /// async void: the caller cannot await it or observe failures, so every exception must be
        /// caught here.
        /// </summary>
        private async void WriteXmlToFile(string xml)
        {
            try
            {
                // A new random name per call means each export creates a fresh file and never
                // overwrites an earlier one.
                await _externalFileService.WriteToFile($"{Guid.NewGuid()}.xml", xml);
            }
            catch (Exception e)
            {
                // The exception stops here, so a failed write leaves the saved row in place and
                // nothing reaches the caller.
                e.Tag("WriteXmlToFile");
            }
        }

        /// <summary>
        /// async void: returns to the caller at the first await, and the row is saved later, once
        /// the location refresh finishes.
        /// </summary>
        public async void RaiseSnailTrailResponse()
        {
            // A fresh fix is requested only in the background with active GPS mode; otherwise the
            // provider's last values are used as they stand.
            if (!_modelService.AppInForeground && _modelService.Config.GpsMode == MangoModel.GpsMode.Active)
            {
                // Awaited before the record is built so the refreshed values are what CreateGps
                // reads.
                await _geoLocationProvider.Populate();
            }

            // Built after the optional refresh so the trail point carries the updated position.
            var taskingResponses = CreateSnailTrailResponse();

            // A null result means no one is logged in, and then nothing is saved.
            if (taskingResponses != null)
            {
                SaveResponses(taskingResponses);
            }
        }

        /// <summary>
        /// Returns null when no one is logged in, so no trail point is queued after logout; the
        /// other builders read Logon.Username without this check.
        /// </summary>
        private List<TaskingResponse> CreateSnailTrailResponse()
        {
            // Logon is read each time, so a logout during the awaited refresh stops the trail
            // point being saved.
            if (_modelService.Logon != null)
            {
                var taskingResponses = new List<TaskingResponse>();

                // A trail point has no time field of its own; its only time is the GPS timestamp.
                var response = new SnailTrailResponse
                {
                    XmlId = _guidProvider.CurrentGuid,
                    Device = _clientDevice.UniqueIdentifier,
                    LoginName = _modelService.Logon.Username,
                    Gps = CreateGps(),
                };

                // The returned list is the same instance, so the result of the call is not needed
                // here.
                AddTaskingResponse(response, taskingResponses, Guid.Empty);

                // Holds the single trail row added above.
                return taskingResponses;
            }

            return null;
        }

        /// <summary>
        /// Queues one PatrolStartShiftItemResponse for the shift item.
        /// </summary>
        public void RaisePatrolStartResponse(ShiftItemBase shiftItem)
        {
            SaveResponses(CreatePatrolStartResponse(shiftItem));
        }

        private List<TaskingResponse> CreatePatrolStartResponse(ShiftItemBase shiftItem)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new PatrolStartShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        /// <summary>
        /// Comment defaults to an empty string, so a call without one records empty text rather
        /// than null.
        /// </summary>
        public void RaisePatrolEndResponse(ShiftItemBase shiftItem, string comment = "")
        {
            SaveResponses(CreatePatrolEndResponse(shiftItem, comment));
        }

        private List<TaskingResponse> CreatePatrolEndResponse(ShiftItemBase shiftItem, string comment = "")
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new PatrolEndShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Gps = CreateGps(),
                Comment = comment
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        /// <summary>
        /// Queues one SmartDocShiftItemResponse; like the other shift item builders it needs a
        /// non-null shiftItem.
        /// </summary>
        public void RaiseSmartDocResponse(ShiftItemBase shiftItem)
        {
            SaveResponses(CreateSmartDocResponse(shiftItem));
        }

        private List<TaskingResponse> CreateSmartDocResponse(ShiftItemBase shiftItem)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new SmartDocShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        /// <summary>
        /// Queues one SmartFormShiftItemResponse built the same way as the SmartDoc one.
        /// </summary>
        public void RaiseSmartFormResponse(ShiftItemBase shiftItem)
        {
            SaveResponses(CreateSmartFormResponse(shiftItem));
        }

        private List<TaskingResponse> CreateSmartFormResponse(ShiftItemBase shiftItem)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new SmartFormShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        /// <summary>
        /// Accept and reject are separate response types; only the reject carries a comment.
        /// </summary>
        public void RaisePatrolAcceptResponse(ShiftItemBase shiftItem)
        {
            SaveResponses(CreatePatrolAcceptResponse(shiftItem));
        }

        /// <summary>
        /// Unlike RaisePatrolEndResponse, the comment has no default and must be supplied.
        /// </summary>
        public void RaisePatrolRejectResponse(ShiftItemBase shiftItem, string comment)
        {
            SaveResponses(CreatePatrolRejectResponse(shiftItem, comment));
        }

        private List<TaskingResponse> CreatePatrolAcceptResponse(ShiftItemBase shiftItem)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new PatrolAcceptShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        private List<TaskingResponse> CreatePatrolRejectResponse(ShiftItemBase shiftItem, string comment)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new PatrolRejectShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Gps = CreateGps(),
                Comment = comment
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        /// <summary>
        /// Records that the site-safe prompt was shown; the answer is queued separately by
        /// RaisePatrolSiteSafeAcknowledgedResponse.
        /// </summary>
        public void RaisePatrolSiteSafePromptedResponse(ShiftItemBase shiftItem)
        {
            SaveResponses(CreatePatrolSiteSafePromptedResponse(shiftItem));
        }

        private List<TaskingResponse> CreatePatrolSiteSafePromptedResponse(ShiftItemBase shiftItem)
        {
            var taskingResponses = new List<TaskingResponse>();

            var response = new PatrolSiteSafePromptedShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Gps = CreateGps(),
            };

            return AddTaskingResponse(response, taskingResponses, Guid.Empty);
        }

        /// <summary>
        /// The caller's chosen answer and comment go into a single acknowledgement row.
        /// </summary>
        public void RaisePatrolSiteSafeAcknowledgedResponse(ShiftItemBase shiftItem, PatrolSiteSafeResponse response, string comment)
        {
            SaveResponses(CreatePatrolSiteSafeAcknowledgedResponse(shiftItem, response, comment));
        }

        private List<TaskingResponse> CreatePatrolSiteSafeAcknowledgedResponse(ShiftItemBase shiftItem, PatrolSiteSafeResponse response, string comment)
        {
            var taskingResponses = new List<TaskingResponse>();

            // Named chosen because the parameter already uses the name response.
            var chosen = new PatrolSiteSafeAcknowledgedShiftItemResponse
            {
                XmlId = _guidProvider.CurrentGuid,
                Device = _clientDevice.UniqueIdentifier,
                LoginName = _modelService.Logon.Username,
                ShiftItemXmlId = shiftItem.XmlId,
                CallTime = _dateTimeProvider.DateTime,
                Gps = CreateGps(),
                Response = response,
                Comment = comment
            };

            return AddTaskingResponse(chosen, taskingResponses, Guid.Empty);
        }
    }
}
