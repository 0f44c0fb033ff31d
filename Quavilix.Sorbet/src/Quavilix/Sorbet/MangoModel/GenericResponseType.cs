namespace Quavilix.Sorbet.MangoModel
{
    using System;

    /// <summary>
    /// A VERY generic response that can hold details for checkpoint,
    /// smartformsincident, smartformssteprecent, smartdocsincident, rosters.
    /// </summary>
    [Flags]
    public enum GenericResponseType
    {
        None = 0,
        Unplanned = 1,
        Completion = 2,
        Step = 4,
        FinalCompletion = 8,

        /// <summary>
        /// AllExceptFinalCompletion is 7 (1|2|4). All is 15, because it adds FinalCompletion's 8.
        /// </summary>
        AllExceptFinalCompletion = Unplanned | Completion | Step,
        All = Unplanned | Completion | Step | FinalCompletion,
    }
}
