/*
 * Declares running an action after a given TimeSpan delay.
 */
using System;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IDelayedActionService
    {
        void ProcessDelayedAction(TimeSpan delay, Action action);
    }
}
