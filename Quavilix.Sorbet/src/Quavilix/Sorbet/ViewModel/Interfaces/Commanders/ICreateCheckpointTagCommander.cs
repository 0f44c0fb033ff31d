/*
 * Exposes the CreateCheckpointTag action to bindings as an ICommand, together with its
 * availability flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ICreateCheckpointTagCommander
    {
        ICommand PerformCreateCheckpointTag { get; }
        bool CanExecuteCreateCheckpointTag { get; }
        void ExecuteCreateCheckpointTag();
        string CreateCheckpointTagCommandText { get; }
        string CreateCheckpointTagCommandImage { get; }
    }
}
