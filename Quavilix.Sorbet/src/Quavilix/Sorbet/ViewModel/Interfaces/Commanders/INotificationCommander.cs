/*
 * Exposes the Notification action to bindings as an ICommand, together with an availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface INotificationCommander
    {
        ICommand PerformNotification { get; }
        bool CanExecuteNotification { get; }
        void ExecuteNotification();
        string NotificationCommandText { get; }
        string NotificationCommandImage { get; }
    }
}
