/*
 * Exposes a camera-switching ICommand together with a bool gate, a parameterless execute method,
 * and the text and image strings shown for it.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ISwitchCameraCommander
    {
        ICommand PerformSwitchCamera { get; }

        bool CanExecuteSwitchCamera { get; }

        void ExecuteSwitchCamera();

        string SwitchCameraCommandText { get; }

        string SwitchCameraCommandImage { get; }
    }
}
