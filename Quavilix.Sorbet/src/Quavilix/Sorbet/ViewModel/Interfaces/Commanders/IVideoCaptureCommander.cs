using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Exposes a video-capture ICommand together with a bool gate, a parameterless execute method,
    /// and the text and image strings shown for it.
    /// </summary>
    public interface IVideoCaptureCommander
    {
        ICommand PerformVideoCapture { get; }

        bool CanExecuteVideoCapture { get; }

        void ExecuteVideoCapture();

        string VideoCaptureCommandText { get; }

        string VideoCaptureCommandImage { get; }
    }
}
