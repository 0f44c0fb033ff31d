/*
 * Declares shared accelerometer state: a fixed-size queue per axis, stationary timing and flags,
 * the last movement time, and a change event.
 */
using System;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IAccelerometerService
    {
        FixedSizedQueue<double> QueueX { get; set; }

        FixedSizedQueue<double> QueueY { get; set; }

        FixedSizedQueue<double> QueueZ { get; set; }

        DateTime StationaryStartDateTime { get; set; }

        TimeSpan StationaryTimeSpan { get; set; }

        bool IsStationary { get; set; }

        event Action StationaryTimeSpanExceededChanged;

        /// <summary>
        /// C# events can be invoked only by their declaring type, so this method lets other code
        /// raise the event.
        /// </summary>
        void RaiseStationaryTimeSpanExceededChanged();

        bool StationaryTimeSpanExceeded { get; set; }

        DateTime LastMovementDateTime { get; set; }
    }
}
