/*
 * Exposes the ClearSignature action as an ICommand, with an availability flag, a run method and
 * label text, but no image string.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IClearSignatureCommander
    {
        ICommand PerformClearSignature { get; }
        bool CanExecuteClearSignature { get; }
        void ExecuteClearSignature();
        string ClearSignatureCommandText { get; }
    }
}
