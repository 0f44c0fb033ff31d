/*
 * Exposes a write-tag ICommand together with a bool gate, a parameterless execute method, and text
 * and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IWriteTagCommander
    {
        ICommand PerformWriteTag { get; }

        bool CanExecuteWriteTag { get; }

        void ExecuteWriteTag();

        string WriteTagCommandText { get; }

        string WriteTagCommandImage { get; }
    }
}
