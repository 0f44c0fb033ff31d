/*
 * Exposes the ImageCapture action as an ICommand, with an availability flag, a run method and
 * label text, but no image string.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IImageCaptureCommander
    {
        ICommand PerformImageCapture { get; }
        bool CanExecuteImageCapture { get; }
        void ExecuteImageCapture();
        string ImageCaptureCommandText { get; }
    }
}
