/*
 * Exposes the MuteAudio action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMuteAudioCommander
    {
        ICommand PerformMuteAudio { get; }
        bool CanExecuteMuteAudio { get; }
        void ExecuteMuteAudio();
        string MuteAudioCommandText { get; }
        string MuteAudioCommandImage { get; }
    }
}
