using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Unfocused command whose execute method takes a FunctionScan, with an ICommand and a bool
    /// gate but no text or image.
    /// </summary>
    public interface IUnfocusedCommander
    {
        ICommand PerformUnfocused { get; }

        bool CanExecuteUnfocused { get; }

        void ExecuteUnfocused(FunctionScan functionScan);
    }
}
