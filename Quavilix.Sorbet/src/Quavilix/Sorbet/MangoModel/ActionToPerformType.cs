namespace Quavilix.Sorbet.MangoModel {
    using System;
    using System.Linq;

    /// <summary>
    /// Every member has an explicit value, so reordering members does not change any stored value.
    /// A new member needs a number that is not already in use. TraditionalBehaviour is zero and is
    /// what an unassigned field holds. The Proceed members, 4 to 7, describe a choice made after a
    /// first choice of 1, 2 or 3.
    /// </summary>
    [Serializable]
    public enum ActionToPerformType
    {
        /// <summary>
        /// When traditional flow is to be executed after checkpoint (task) completion
        /// </summary>
        TraditionalBehaviour = 0,

        /// <summary>
        /// The after scan message should provide the option to request work load options OR perform task as directed - default to perform task as directed (SimpleScan Version 5 or later only)
        /// </summary>
        WorkloadOptions = 1,

        /// <summary>
        /// The after scan behaviour should be the open scanning message - allowing the user to only just scan and perform no other task (SimpleScan Version 5 or later only)
        /// </summary>
        OpenScanning = 2,

        /// <summary>
        /// The after scan behaviour should provide the option to only perform SmartForms (SimpleScan Version 5 or later only)
        /// </summary>
        SmartFormsOnly = 3,

        /// <summary>
        /// Equivalent to choosing to perform the Tasking returned by the before scan message (SimpleScan Version 5 or later only) - typically after initial choice from user of WorkloadOptions, SmartFormsOnly or OpenScanning
        /// </summary>
        ProceedToRequestTasking = 4,

        /// <summary>
        /// Equivalent to choosing to perform the SmartDocs returned by the before scan message (SimpleScan Version 5 or later only) - typically after initial choice from user of WorkloadOptions, SmartFormsOnly or OpenScanning
        /// </summary>
        ProceedToRequestSmartDocs = 5,

        /// <summary>
        /// Equivalent to choosing to request workload options (shift patterns etc) as returned by the before scan message (SimpleScan Version 5 or later only) - typically after initial choice from user of WorkloadOptions, SmartFormsOnly or OpenScanning
        /// </summary>
        ProceedToRequestWorkload = 6,

        /// <summary>
        /// Equivalent to choosing to perform the Message returned by the before scan message (SimpleScan Version 5 or later only) - typically after initial choice from user of WorkloadOptions, SmartFormsOnly or OpenScanning
        /// </summary>
        ProceedToMessage = 7,

        /// <summary>
        /// The after scan behaviour should provide the option to only perform SmartForms which are specifically for the user scanning the checkpoint, regardless of whether there are other task options available
        /// </summary>
        SmartFormsForMySmartTask = 8,
    }
}
