/*
 * Outcomes of a check attempt; Failure comes first, so it is the default value.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum CanCheckResult
    {
        Failure,
        Success,
        AtLeastOneChildCompleted,
        CurrentLogonNotSet,
        AtLeastOneChildCompletedWhenCheckingSameShiftItem,
        PleaseWait
    }
}
