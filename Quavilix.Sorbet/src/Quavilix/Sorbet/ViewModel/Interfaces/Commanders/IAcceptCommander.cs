/*
 * Bundles an accept command with its can-execute check, a direct execute call, and its label text
 * and image.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IAcceptCommander
    {
        ICommand PerformAccept { get; }

        bool CanExecuteAccept { get; }

        void ExecuteAccept();

        string AcceptCommandText { get; }

        string AcceptCommandImage { get; }
    }
}
