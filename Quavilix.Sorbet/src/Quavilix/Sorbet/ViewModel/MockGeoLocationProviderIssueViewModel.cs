/*
 * View model for the screen about a mock geo-location provider issue; it exposes only a title,
 * heading and body text read from TermValue, with no commands or state.
 */
using System.Linq.Expressions;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;

namespace Quavilix.Sorbet.ViewModel
{
    public class MockGeoLocationProviderIssueViewModel : ExtendedViewModelBase
    {
        public MockGeoLocationProviderIssueViewModel(IAggregateService aggregateService) : base(aggregateService)
        {
        }
        public string ViewTitle => TermValue.MockGeoLocationProviderIssueViewTitle;
        public string MockGeoLocationProviderIssueTitle => TermValue.MockGeoLocationProviderIssueTitle;
        public string MockGeoLocationProviderIssueText => TermValue.MockGeoLocationProviderIssueText;
    }
}
