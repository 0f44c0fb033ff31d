/*
 * Plain settable state for stillness detection: flags, timestamps, a stationary span defaulting to
 * 10 seconds, and three double queues built with 20. It computes nothing itself; other code
 * updates these values and calls RaiseStationaryTimeSpanExceededChanged.
 */
using System;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Service
{
    public class AccelerometerService : IAccelerometerService
    {
        public event Action StationaryTimeSpanExceededChanged;
        public bool IsStationary { get; set; }

        public DateTime StationaryStartDateTime { get; set; }

        /// <summary>
        /// Fires the event only when it has subscribers. The event carries no arguments, so
        /// handlers must read StationaryTimeSpanExceeded themselves.
        /// </summary>
        public void RaiseStationaryTimeSpanExceededChanged()
        {
            StationaryTimeSpanExceededChanged?.Invoke();
        }

        public bool StationaryTimeSpanExceeded { get; set; }
       
        public DateTime LastMovementDateTime { get; set; }

        public TimeSpan StationaryTimeSpan { get; set; } = TimeSpan.FromSeconds(10);

        public FixedSizedQueue<double> QueueX { get; set; } = new FixedSizedQueue<double>(20);

        public FixedSizedQueue<double> QueueY { get; set; } = new FixedSizedQueue<double>(20);

        public FixedSizedQueue<double> QueueZ { get; set; } = new FixedSizedQueue<double>(20);
    }
}
