using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Exposes a video-upload ICommand together with a bool gate, a parameterless execute method,
    /// and the text and image strings shown for it.
    /// </summary>
    public interface IVideoUploadCommander
    {
        ICommand PerformVideoUpload { get; }

        bool CanExecuteVideoUpload { get; }

        void ExecuteVideoUpload();

        string VideoUploadCommandText { get; }

        string VideoUploadCommandImage { get; }
    }
}
