/*
 * Exposes the Export action to bindings as an ICommand, with an availability flag, a run method,
 * and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IExportCommander
    {
        ICommand PerformExport { get; }
        bool CanExecuteExport { get; }
        void ExecuteExport();
        string ExportCommandText { get; }
        string ExportCommandImage { get; }
    }
}
