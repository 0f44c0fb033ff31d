/*
 * Adds an overload of ProcessDelayedAction that takes a Func<bool> instead of an Action.
 */
using System;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IExtendedDelayedActionService : IDelayedActionService
    {
        void ProcessDelayedAction(TimeSpan delay, Func<bool> func);
    }
}
