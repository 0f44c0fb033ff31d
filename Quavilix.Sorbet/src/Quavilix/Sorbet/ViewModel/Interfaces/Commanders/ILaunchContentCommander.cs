/*
 * Exposes the LaunchContent action to bindings as an ICommand, together with an availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ILaunchContentCommander
    {
        ICommand PerformLaunchContent { get; }
        bool CanExecuteLaunchContent { get; }
        void ExecuteLaunchContent();
        string LaunchContentCommandText { get; }
        string LaunchContentCommandImage { get; }
    }
}
