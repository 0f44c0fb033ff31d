/*
 * Exposes the MuteVideo action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMuteVideoCommander
    {
        ICommand PerformMuteVideo { get; }
        bool CanExecuteMuteVideo { get; }
        void ExecuteMuteVideo();
        string MuteVideoCommandText { get; }
        string MuteVideoCommandImage { get; }
    }
}
