/*
 * Exposes the MyExtraWork action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMyExtraWorkCommander
    {
        ICommand PerformMyExtraWork { get; }
        bool CanExecuteMyExtraWork { get; }
        void ExecuteMyExtraWork();
        string MyExtraWorkCommandText { get; }
        string MyExtraWorkCommandImage { get; }
    }
}
