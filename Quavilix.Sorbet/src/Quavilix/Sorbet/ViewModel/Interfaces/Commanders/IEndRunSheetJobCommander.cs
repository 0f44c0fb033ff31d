/*
 * Exposes the EndRunSheetJob action to bindings as an ICommand, together with an availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IEndRunSheetJobCommander
    {
        ICommand PerformEndRunSheetJob { get; }
        bool CanExecuteEndRunSheetJob { get; }
        void ExecuteEndRunSheetJob();
        string EndRunSheetJobCommandText { get; }
        string EndRunSheetJobCommandImage { get; }
    }
}
