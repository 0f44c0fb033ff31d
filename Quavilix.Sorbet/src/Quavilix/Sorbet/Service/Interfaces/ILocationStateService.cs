/*
 * Declares a settable LocationState and a parameterless event for changes to it.
 */
using Quavilix.Sorbet.Model;
using System;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface ILocationStateService
    {
        LocationState LocationState { get; set; }

        event Action LocationStateChanged;
    }
}
