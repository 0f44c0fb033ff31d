/*
 * Periodic action and notify methods, paired methods adding and removing reminders, and a settable
 * DateTime of the last notification.
 */
using System;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IPeriodicActionHandler
    {
        void PerformPeriodicAction();

        void Notify();

        void RemoveReminders();

        void AddReminders();

        DateTime LastNotifyDateTime { get; set; }
    }
}
