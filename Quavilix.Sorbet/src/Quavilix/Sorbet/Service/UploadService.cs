using GalaSoft.MvvmLight.Messaging;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// Sends the queued tasking responses (scans, check calls, forms, patrol events, snail trail
    /// points) to the server, oldest first, one TaskingResponse call each, and deletes each one
    /// the server took. Responses still tied to a task (TaskXmlId set: a form not yet finished)
    /// stay queued until the form finishes and releases them.
    /// </summary>
    public class UploadService : IUploadService
    {
        private readonly ITaskingResponseService _taskingResponseService;
        private readonly IWebService _webService;
        private readonly IModelService _modelService;
        private readonly IMessenger _messenger;
        private readonly object _gate = new object();
        private bool _uploadInProgress;

        public UploadService(ITaskingResponseService taskingResponseService, IWebService webService, IModelService modelService, IMessenger messenger)
        {
            _taskingResponseService = taskingResponseService;
            _webService = webService;
            _modelService = modelService;
            _messenger = messenger;
        }

        public bool UploadInProgress
        {
            get { lock (_gate) { return _uploadInProgress; } }
            set { lock (_gate) { _uploadInProgress = value; } }
        }

        /// <summary>
        /// A call made while an upload runs returns at once. The first failure stops the upload
        /// and leaves that response and the later ones queued for the next call; an exception from
        /// the web service reaches the caller. Responses queued during the upload are sent by the
        /// same call. The pending count is sent when it ends.
        /// </summary>
        public async Task UploadTaskingResponses()
        {
            lock (_gate)
            {
                if (_uploadInProgress)
                {
                    return;
                }

                _uploadInProgress = true;
            }

            try
            {
                var logon = _modelService.Logon;
                if (logon == null)
                {
                    return;
                }

                // Each response is offered once per call, even if deleting it failed to take.
                var offered = new HashSet<int>();
                List<TaskingResponse> pending;
                while ((pending = GetPending(offered)).Count > 0)
                {
                    foreach (var taskingResponse in pending)
                    {
                        offered.Add(taskingResponse.Id);
                        if (!await Send(logon, taskingResponse))
                        {
                            return;
                        }
                    }
                }
            }
            finally
            {
                UploadInProgress = false;
                NotifyUploadCount();
            }
        }

        /// <summary>
        /// Sends the count of responses waiting for upload (those not tied to a task) to the
        /// Messenger&lt;int&gt; subscribers, the view models that show it in their titles.
        /// </summary>
        public void NotifyUploadCount()
        {
            _messenger.Send(_taskingResponseService.GetTaskingResponseCount(tr => tr.TaskXmlId == Guid.Empty));
        }

        private List<TaskingResponse> GetPending(HashSet<int> offered)
        {
            return _taskingResponseService.GetTaskingResponses()
                .Where(tr => tr.TaskXmlId == Guid.Empty && !offered.Contains(tr.Id))
                .ToList();
        }

        /// <summary>
        /// True when the response is off the queue. A response the server refuses is handed over
        /// as an unhandled error together with the server's message, so one bad response does not
        /// hold up the queue for good; it stays queued when that report is refused too.
        /// </summary>
        private async Task<bool> Send(Logon logon, TaskingResponse taskingResponse)
        {
            var response = await _webService.TaskingResponse(logon, taskingResponse.Xml);
            if (response == null)
            {
                return false;
            }

            if (!response.Success)
            {
                var errorXml = new Error { Message = response.Message }.Serialize(omitXmlDeclaration: true);
                var errorResponse = await _webService.UnhandledErrorResponse(logon, taskingResponse.Xml, errorXml);
                if (errorResponse == null || !errorResponse.Success)
                {
                    return false;
                }
            }

            _taskingResponseService.DeleteTaskingResponse(taskingResponse);
            return true;
        }
    }
}
