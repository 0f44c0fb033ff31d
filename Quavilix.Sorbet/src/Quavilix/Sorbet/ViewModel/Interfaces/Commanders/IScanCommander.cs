/*
 * Couples a scan command, whose execute method takes a Model.ScanResult, and its text and image
 * strings with a separate manual-entry ICommand and its own bool gate.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IScanCommander
    {
        ICommand PerformScan { get; }

        bool CanExecuteScan { get; }

        void ExecuteScan(Model.ScanResult scanResult);

        string ScanCommandText { get; }

        string ScanCommandImage { get; }

        ICommand PerformManualEntry { get; }

        bool CanExecuteManualEntry { get; }
    }
}
