/*
 * Exposes the EndRunSheet action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEndRunSheetCommander
    {
        ICommand PerformEndRunSheet { get; }
        bool CanExecuteEndRunSheet { get; }
        void ExecuteEndRunSheet();
        string EndRunSheetCommandText { get; }
        string EndRunSheetCommandImage { get; }
    }
}
