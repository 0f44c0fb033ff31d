/*
 * Exposes the Drive action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IDriveCommander
    {
        ICommand PerformDrive { get; }
        bool CanExecuteDrive { get; }
        void ExecuteDrive();
        string DriveCommandText { get; }
        string DriveCommandImage { get; }
    }
}
