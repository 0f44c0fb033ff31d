using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Toggle command for the can-chain setting: an ICommand, a bool gate, a parameterless execute
    /// method, and an image string only.
    /// </summary>
    public interface IToggleCanChainCommander
    {
        ICommand PerformToggleCanChain { get; }

        bool CanExecuteToggleCanChain { get; }

        void ExecuteToggleCanChain();

        string ToggleCanChainCommandImage { get; }
    }
}
