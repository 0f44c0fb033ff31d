/*
 * Serves fixed texts for the dark theme issue page. The view title, heading and body are each read
 * from TermValue on every get, and the view model keeps no state of its own.
 */
#region
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
#endregion

namespace Quavilix.Sorbet.ViewModel
{
  public class DarkThemeIssueViewModel : ExtendedViewModelBase, IViewTitleProvider
  {
    #region Constructors and Destructors
    public DarkThemeIssueViewModel(IAggregateService aggregateService)
      : base(aggregateService)
    {}

    #endregion
    #region IViewTitleProvider
    public string ViewTitle => TermValue.DarkThemeIssueViewTitle;
    #endregion
    #region BODY TEXT
    public string DarkThemeIssueTitle => TermValue.DarkThemeIssueTitle;
    public string DarkThemeIssueText => TermValue.DarkThemeIssueText;
    #endregion
  }
}
