/*
 * Bundles an add command with its can-execute check, a direct execute call, and its text and
 * image.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IAddCommander
    {
        ICommand PerformAdd { get; }

        bool CanExecuteAdd { get; }

        void ExecuteAdd();

        string AddCommandText { get; }

        string AddCommandImage { get; }
    }
}
