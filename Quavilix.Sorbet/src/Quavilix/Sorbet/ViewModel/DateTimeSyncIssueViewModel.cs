/*
 * Supplies the title, heading and body text for the date-time sync issue page straight from
 * TermValue. It holds no state.
 */
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.ViewModel
{
  public class DateTimeSyncIssueViewModel : ExtendedViewModelBase
  {
    public DateTimeSyncIssueViewModel(IAggregateService aggregateService)
      : base(aggregateService)
    {}

    public string ViewTitle => TermValue.DateTimeSyncIssueViewTitle;

    public string DateTimeSyncIssueTitle => TermValue.DateTimeSyncIssueTitle;

    public string DateTimeSyncIssueText => TermValue.DateTimeSyncIssueText;
  }
}
