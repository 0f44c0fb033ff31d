namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Response given by user to <see cref="Mango.Messaging.OkCancelMessageRequiringResponse.PendingActivitRunSheets"/> Message.
    /// </summary>
    public enum PendingActivitiesResponse
    {
        /// <summary>
        /// Cancel is zero, so an unassigned response reads as Cancel.
        /// </summary>
        Cancel = 0,
        Confirm = 1
    }
}
