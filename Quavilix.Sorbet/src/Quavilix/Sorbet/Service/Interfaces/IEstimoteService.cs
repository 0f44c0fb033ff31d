/*
 * Declares starting with or without a check, registering Guid-to-string entries, and removing one
 * or all of them. Its status flags are announced through a parameterless StatusChanged event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IEstimoteService
    {
        Task Start();

        Task StartWithoutCheck();

        void Register(Dictionary<Guid, string> keyValues);

        void Remove(string identifier, Guid uuid);

        void RemoveAll();

        bool IsActive { get; set; }

        bool PermissionDenied { get; set; }

        event Action StatusChanged;
    }
}
