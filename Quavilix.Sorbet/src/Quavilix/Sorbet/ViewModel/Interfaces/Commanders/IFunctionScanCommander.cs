/*
 * Exposes the FunctionScan action as an ICommand with an availability flag and a run method that
 * takes a FunctionScan argument.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IFunctionScanCommander
    {
        ICommand PerformFunctionScan { get; }
        bool CanExecuteFunctionScan { get; }
        void ExecuteFunctionScan(FunctionScan functionScan);
    }
}
