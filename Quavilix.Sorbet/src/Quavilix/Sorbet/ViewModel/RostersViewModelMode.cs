/*
 * Rosters view modes, either Scheduled or Confirmed, with NotSet as the default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum RostersViewModelMode
    {
        NotSet,
        Scheduled,
        Confirmed
    }
}
