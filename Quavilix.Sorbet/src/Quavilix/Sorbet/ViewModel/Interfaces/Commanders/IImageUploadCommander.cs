/*
 * Exposes the ImageUpload action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IImageUploadCommander
    {
        ICommand PerformImageUpload { get; }
        bool CanExecuteImageUpload { get; }
        void ExecuteImageUpload();
        string ImageUploadCommandText { get; }
        string ImageUploadCommandImage { get; }
    }
}
