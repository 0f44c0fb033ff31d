/*
 * Exposes the Clear action as an ICommand, with an availability flag, a run method and label text
 * but no image string.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IClearCommander
    {
        ICommand PerformClear { get; }
        bool CanExecuteClear { get; }
        void ExecuteClear();
        string ClearCommandText { get; }
    }
}
