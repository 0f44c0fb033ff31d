namespace Quavilix.Sorbet.MangoModel
{
    using System;

    /// <summary>
    /// Summary: Describes the available behaviour options for a specific TaskType
    /// </summary>
    [Flags]
    public enum TaskTypeOption
    {
        /// <summary>
        /// The TaskType has no special behaviour or requirements
        /// </summary>
        None = 0,

        /// <summary>
        /// The TaskType is mandatory and an admin should perform them until there are no outstanding()
        /// </summary>
        Mandatory = 1,

        /// <summary>
        /// The Tasktype has questions associated with it
        /// </summary>
        Questions = 2,

        /// <summary>
        /// The TaskType has attached SmartForms
        /// </summary>
        SmartForm = 4
    }
}
