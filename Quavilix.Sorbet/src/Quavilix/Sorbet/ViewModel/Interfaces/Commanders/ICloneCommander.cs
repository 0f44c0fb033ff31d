/*
 * Exposes the Clone action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ICloneCommander
    {
        ICommand PerformClone { get; }
        bool CanExecuteClone { get; }
        void ExecuteClone();
        string CloneCommandText { get; }
        string CloneCommandImage { get; }
    }
}
