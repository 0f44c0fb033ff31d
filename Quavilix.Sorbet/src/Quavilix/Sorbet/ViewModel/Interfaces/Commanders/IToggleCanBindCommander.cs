using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Toggle command for the can-bind setting: an ICommand, a bool gate, a parameterless execute
    /// method, and an image string only.
    /// </summary>
    public interface IToggleCanBindCommander
    {
        ICommand PerformToggleCanBind { get; }

        bool CanExecuteToggleCanBind { get; }

        void ExecuteToggleCanBind();

        string ToggleCanBindCommandImage { get; }
    }
}
