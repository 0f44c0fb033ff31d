using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.Generic;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;

namespace Mango.Domain.Xml
{

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class TaskingType
    {

        /// <remarks/>
        [XmlArrayItemAttribute("TaskType", IsNullable = false)]
        public List<TaskType> TaskTypes { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Tasks", IsNullable = false)]
        public List<TaskList> TaskLists { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Group", IsNullable = false)]
        public List<TaskGroup> TaskGroups { get; set; }

        /// <remarks/>
        public RecalledTaskList RecalledTasks { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("UnplannedTaskTypes", IsNullable = false)]
        public List<UnplannedTaskTypeList> UnplannedTaskTypeLists { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Notification", IsNullable = false)]
        public List<Notification> Notifications { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Accepted", typeof(TaskAcceptedResponse), IsNullable = false)]
        [XmlArrayItemAttribute("Acknowledged", typeof(NotificationAcknowledgedResponse), IsNullable = false)]
        [XmlArrayItemAttribute("Cancellation", typeof(TaskCancellationResponse), IsNullable = false)]
        [XmlArrayItemAttribute("Completion", typeof(TaskCompletionResponse), IsNullable = false)]
        [XmlArrayItemAttribute("FinalCompletion", typeof(TaskFinalCompletionResponse), IsNullable = false)]
        [XmlArrayItemAttribute("FinalCancellation", typeof(TaskFinalCancellationResponse), IsNullable = false)]
        [XmlArrayItemAttribute("Rejected", typeof(TaskRejectedResponse), IsNullable = false)]
        [XmlArrayItemAttribute("Released", typeof(TaskReleasedResponse), IsNullable = false)]
        [XmlArrayItemAttribute("Step", typeof(TaskTypeStepResponse), IsNullable = false)]
        [XmlArrayItemAttribute("Unplanned", typeof(UnplannedTaskResponse), IsNullable = false)]
        [XmlArrayItemAttribute("CheckCallShiftItem", typeof(CheckCallShiftItemResponse), IsNullable = false)]
        [XmlArrayItemAttribute("CheckpointShiftItem", typeof(CheckpointShiftItemResponse), IsNullable = false)]
        [XmlArrayItemAttribute("SnailTrail", typeof(SnailTrailResponse), IsNullable = false)]
        [XmlArrayItemAttribute("PatrolStartShiftItem", typeof(PatrolStartShiftItemResponse), IsNullable = false)]
        [XmlArrayItemAttribute("PatrolEndShiftItem", typeof(PatrolEndShiftItemResponse), IsNullable = false)]
        [XmlArrayItemAttribute("PatrolAcceptShiftItem", typeof(PatrolAcceptShiftItemResponse), IsNullable = false)]
        [XmlArrayItemAttribute("PatrolRejectShiftItem", typeof(PatrolRejectShiftItemResponse), IsNullable = false)]
        [XmlArrayItemAttribute("PatrolSiteSafePromptedShiftItem", typeof(PatrolSiteSafePromptedShiftItemResponse), IsNullable = false)]
        [XmlArrayItemAttribute("PatrolSiteSafeAcknowledgedShiftItem", typeof(PatrolSiteSafeAcknowledgedShiftItemResponse), IsNullable = false)]
        [XmlArrayItemAttribute("SmartFormShiftItem", typeof(SmartFormShiftItemResponse), IsNullable = false)]
        [XmlArrayItemAttribute("SmartDocShiftItem", typeof(SmartDocShiftItemResponse), IsNullable = false)]
        public List<GenericResponse> Responses { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Customer", IsNullable = false)]
        public List<Customer> Customers { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("CheckPoint", IsNullable = false)]
        public List<CheckPoint> CheckPoints { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("User", IsNullable = false)]
        public List<User> Users { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Group", IsNullable = false)]
        public List<ConfigurationGroup> Configuration { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("AssignTask", typeof(AssignTaskInstruction), IsNullable = false)]
        [XmlArrayItemAttribute("IssueTaskList", typeof(IssueTaskListInstruction), IsNullable = false)]
        [XmlArrayItemAttribute("RecallTask", typeof(RecallTaskInstruction), IsNullable = false)]
        public List<Object> Instructions { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("CheckpointShiftItem", typeof(CheckpointShiftItem), IsNullable = false)]
        [XmlArrayItemAttribute("CheckCallShiftItem", typeof(CheckCallShiftItem), IsNullable = false)]
        [XmlArrayItemAttribute("ShiftEndShiftItem", typeof(ShiftEndShiftItem), IsNullable = false)]
        [XmlArrayItemAttribute("PatrolShiftItem", typeof(PatrolShiftItem), IsNullable = false)]
        [XmlArrayItemAttribute("TaskTypeShiftItem", typeof(TaskTypeShiftItem), IsNullable = false)]
        public List<ShiftItem> ShiftItems { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Patrol", IsNullable = false)]
        public List<Patrol> Patrols { get; set; }

        /// <remarks/>
        [XmlArrayItemAttribute("Value", IsNullable = false)]
        public List<ValuePair> SkippedReasons { get; set; }

        /// <remarks/>
        public CheckPointOffSiteInfo CheckPointOffSiteInfo { get; set; }

        /// <remarks/>
        public Roster Roster { get; set; }

        /// <remarks/>
        public TaskingWorkloadOptions WorkloadOptions { get; set; }

        /// <remarks/>
        public Quavilix.Sorbet.Model.SmartDocs SmartDocs { get; set; }

        /// <remarks/>
        public ReadConclusion ReadConclusion { get; set; }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public int Version
        {
            get;
            set;
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string AccountKey
        {
            get;
            set;
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(false)]
        public bool Fragment
        {
            get;
            set;
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string ErrorMode
        {
            get;
            set;
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string ConfirmationCode
        {
            get;
            set;
        }

        public XmlIdReferenceList References
        {
            get;
            set;
        }

        public TaskingType()
        {
            this.Fragment = false;
        }

        public bool ShouldSerializeTaskTypes()
        {
            return Helpers.ShouldSerialize<List<TaskType>>(this.TaskTypes);
        }

        public bool ShouldSerializeTaskLists()
        {
            return Helpers.ShouldSerialize<List<TaskList>>(this.TaskLists);
        }

        public bool ShouldSerializeTaskGroups()
        {
            return Helpers.ShouldSerialize<List<TaskGroup>>(this.TaskGroups);
        }

        public bool ShouldSerializeUnplannedTaskTypeLists()
        {
            return Helpers.ShouldSerialize<List<UnplannedTaskTypeList>>(this.UnplannedTaskTypeLists);
        }

        public bool ShouldSerializeNotifications()
        {
            return Helpers.ShouldSerialize<List<Notification>>(this.Notifications);
        }

        public bool ShouldSerializeResponses()
        {
            return Helpers.ShouldSerialize<List<GenericResponse>>(this.Responses);
        }

        public bool ShouldSerializeCustomers()
        {
            return Helpers.ShouldSerialize<List<Customer>>(this.Customers);
        }

        public bool ShouldSerializeCheckPoints()
        {
            return Helpers.ShouldSerialize<List<CheckPoint>>(this.CheckPoints);
        }

        public bool ShouldSerializeUsers()
        {
            return Helpers.ShouldSerialize<List<User>>(this.Users);
        }

        public bool ShouldSerializeConfiguration()
        {
            return Helpers.ShouldSerialize<List<ConfigurationGroup>>(this.Configuration);
        }

        public bool ShouldSerializeInstructions()
        {
            return Helpers.ShouldSerialize<List<Object>>(this.Instructions);
        }

        public bool ShouldSerializeVersion()
        {
            return Helpers.ShouldSerialize<Int32>(this.Version);
        }
    }
}
