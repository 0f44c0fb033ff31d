/*
 * Declares the calls that raise tasking responses for tasks, checkpoints, patrols, snail trails
 * and task types, plus calls to read, count and delete stored TaskingResponse items. Most raise
 * methods take either a task Guid or a ShiftItemBase. Every raise method returns void, so callers
 * get no result back from raising.
 */
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.ViewModel;
using System;
using System.Collections.Generic;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface ITaskingResponseService
	{
        /// <summary>
        /// shiftItemXmlId is a nullable Guid that defaults to null, so an unplanned task response
        /// can be raised without naming a shift item.
        /// </summary>
        void RaiseUnplannedTaskResponse(Guid taskTypeXmlId, Guid taskXmlId, string title, Guid? shiftItemXmlId = null);
        /// <summary>
        /// The steps argument is an IEnumerable, so any sequence of step view models can be passed,
        /// not only a list.
        /// </summary>
        void RaiseStepResponse(Guid taskXmlId, Guid cancelStepXmlId, IEnumerable<TaskTypeStepViewModel> steps);
		void RaiseTaskCompletionResponse(Guid taskXmlId);
        void RaiseTaskFinalCompletionResponse(Guid taskXmlId);
        void RaiseTaskCancellationResponse(Guid taskXmlId);
        void RaiseTaskFinalCancellationResponse(Guid taskXmlId);
		List<TaskingResponse> GetTaskingResponses();
		void DeleteTaskingResponse(TaskingResponse taskingResponse);
        /// <summary>
        /// predicate defaults to null when left out; callers that pass a filter function supply a
        /// TaskingResponse-to-bool test.
        /// </summary>
        int GetTaskingResponseCount(Func<TaskingResponse, bool> predicate = null);

		void RaiseCheckpointSkippedResponse(ShiftItemBase shiftItem, ValuePair skippedReason);
        void RaiseCheckpointScannedResponse(ShiftItemBase shiftItem, CheckPoint checkpoint);
        void RaiseCheckCallResponse(ShiftItemBase shiftItem, string pin);
        void RaiseCheckpointTravellingToResponse(ShiftItemBase shiftItem);
        void RaiseCheckpointTravelCancelledResponse(ShiftItemBase shiftItem);
        void RaiseCheckpointArrivedResponse(ShiftItemBase shiftItem);
		void RaiseCheckpointDepartedResponse(ShiftItemBase shiftItem);

        void RaiseTaskTypeResponse(TaskType taskType);
        void RaiseTaskTypesResponse(List<TaskType> taskTypes);

        void RaiseSnailTrailResponse();

        void RaisePatrolStartResponse(ShiftItemBase shiftItem);
        void RaisePatrolEndResponse(ShiftItemBase shiftItem, string comment);
        void RaiseSmartDocResponse(ShiftItemBase shiftItem);
        void RaiseSmartFormResponse(ShiftItemBase shiftItem);

        void RaisePatrolAcceptResponse(ShiftItemBase shiftItem);
        void RaisePatrolRejectResponse(ShiftItemBase shiftItem, string comment);

        void RaisePatrolSiteSafePromptedResponse(ShiftItemBase shiftItem);
        void RaisePatrolSiteSafeAcknowledgedResponse(ShiftItemBase shiftItem, PatrolSiteSafeResponse response, string comment);
    }
}
