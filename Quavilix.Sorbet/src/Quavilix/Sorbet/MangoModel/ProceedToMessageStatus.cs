namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Summary: Indicates the status upon closing a <see cref="Messaging.ProceedToMessage"/>
    /// </summary>
    public enum ProceedToMessageStatus
    {
        /// <summary>
        /// Indicates that the status hasn't yet been fed back
        /// </summary>
        NotSet = 0,

        /// <summary>
        /// Indicates that the shift was successfully started
        /// </summary>
        ShiftStartSuccessful = 1,

        /// <summary>
        /// Indicates that the shift was successfully ended
        /// </summary>
        ShiftEndSuccessful = 2,

        /// <summary>
        /// Indicates that the operation failed
        /// </summary>
        Failure = 3
    }
}
