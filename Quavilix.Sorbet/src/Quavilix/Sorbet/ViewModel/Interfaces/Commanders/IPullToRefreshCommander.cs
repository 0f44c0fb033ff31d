/*
 * Exposes the PullToRefresh action as an ICommand with an availability flag, a run method and a
 * settable IsRefreshing flag.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IPullToRefreshCommander
    {
        ICommand PerformPullToRefresh { get; }
        bool CanExecutePullToRefresh { get; }
        void ExecutePullToRefresh();
        bool IsRefreshing { get; set; }
    }
}
