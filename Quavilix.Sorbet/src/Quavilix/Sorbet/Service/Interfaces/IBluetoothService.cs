/*
 * Declares starting and stopping discovery, with results reported through settable callbacks
 * rather than events.
 */
using Quavilix.Sorbet.Model;
using System;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IBluetoothService
    {
        void StartDiscovery();

        void StopDiscovery();

        /// <summary>
        /// Because these are plain properties, assigning a callback replaces the previous one.
        /// </summary>
        Action<SimpleBluetoothDevice> DeviceDiscovered { get; set; }

        Action DeviceDiscoveryFinished { get; set; }
    }
}
