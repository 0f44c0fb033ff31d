namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A list of types relating to a certain Checkpoint's scanning mode
    /// </summary>
    public enum CheckpointTagType
    {
        /// <summary>
        /// Likely an error scenario, or somehow relating to a scenario where we don't know how the checkpoint was scanned
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Planned scan - i.e invokes a specific checkpoint task on scan
        /// </summary>
        PlannedScan = 1,

        /// <summary>
        /// Open scan - i.e doesn't invoke a specific checkpoint task on scan ate and only on scan/patrol end scan or SmartForm perform
        /// </summary>
        OpenScan = 2,

        /// <summary>
        /// Completion scan - designed for the user to scan while on a checkpoint to submit a given task, but remain on the checkpoint
        /// </summary>
        ManualCompletionScan = 3
    }
}
