namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A list of parent types that the checkpoint can refer to indicating how the checkpoint should be evaluated on the device/server
    /// </summary>
    public enum CheckpointParentType
    {
        /// <summary>
        /// A default value when the parent it not known
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// The checkpoint was spawned from a <see cref="Mango.Workforce.Model.RunSheet"/> Job Activity
        /// such as 'TimeInCountry'
        /// </summary>
        RunSheetJobActivity = 1
    }
}
