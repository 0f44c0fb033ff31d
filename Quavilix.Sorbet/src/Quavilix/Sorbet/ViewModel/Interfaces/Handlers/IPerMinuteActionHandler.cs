/*
 * A per-minute action method, a read-only flag saying whether it is enabled, and a settable time
 * of the last run.
 */
using System;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IPerMinuteActionHandler
    {
        void PerformPerMinuteAction();

        bool PerMinuteActionEnabled { get; }

        DateTime LastPerMinuteActionDateTime { get; set; }
    }
}
