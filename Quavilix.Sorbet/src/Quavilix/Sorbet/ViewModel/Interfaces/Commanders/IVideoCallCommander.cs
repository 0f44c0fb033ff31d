using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Exposes a video-call ICommand together with a bool gate, a parameterless execute method, and
    /// text and image strings.
    /// </summary>
    public interface IVideoCallCommander
    {
        ICommand PerformVideoCall { get; }

        bool CanExecuteVideoCall { get; }

        void ExecuteVideoCall();

        string VideoCallCommandText { get; }

        string VideoCallCommandImage { get; }
    }
}
