/*
 * Wraps a TaskTypeStepNavigationChoice and exposes its source element id, match, target step,
 * chain task type and button text for display. The virtual setters are empty, so assignments
 * through this type are ignored unless a subclass such as
 * TaskTypeStepNavigationChoiceEditViewModel overrides them to write and save.
 */
using GalaSoft.MvvmLight;
using Mango.Domain.Xml;
using System;

namespace Quavilix.Sorbet.ViewModel
{
    public class TaskTypeStepNavigationChoiceViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Fixed at construction. Each property reads through this object, so it returns the
        /// model's value at the time of the read.
        /// </summary>
        public readonly TaskTypeStepNavigationChoice TaskTypeStepNavigationChoice;

        public TaskTypeStepViewModel TaskTypeStepViewModel { get; set; }

        public TaskTypeStepNavigationChoiceViewModel(TaskTypeStepNavigationChoice taskTypeStepNavigationChoice, TaskTypeStepViewModel taskTypeStepViewModel, Service.Interfaces.IAggregateService aggregateService) : base(aggregateService)
        {
            TaskTypeStepNavigationChoice = taskTypeStepNavigationChoice;
            TaskTypeStepViewModel = taskTypeStepViewModel;
        }

        #region TaskTypeStepNavigationChoice Properties

        /// <summary>
        /// Virtual so an edit subclass can supply a writing setter; in this type, assignment does
        /// nothing.
        /// </summary>
        public virtual string SourceVisualElementXmlId
        {
            get
            {
                return TaskTypeStepNavigationChoice.SourceVisualElementXmlId;
            }
            set
            {
            }
        }

        public virtual string Match
        {
            get
            {
                return TaskTypeStepNavigationChoice.Match;
            }
            set
            {
            }
        }

        public virtual Guid StepXmlId
        {
            get
            {
                return TaskTypeStepNavigationChoice.StepXmlId;
            }
            set
            {
            }
        }

        public virtual Guid ChainTaskTypeXmlId
        {
            get
            {
                return TaskTypeStepNavigationChoice.ChainTaskTypeXmlId;
            }
            set
            {
            }
        }

        /// <summary>
        /// ButtonText is neither virtual nor settable, so it can only be read from the model.
        /// </summary>
        public string ButtonText
        {
            get { return TaskTypeStepNavigationChoice.ButtonText; }
        }

        #endregion
    }
}
