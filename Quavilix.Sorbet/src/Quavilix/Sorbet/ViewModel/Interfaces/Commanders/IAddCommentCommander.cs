/*
 * Bundles an add-comment command with its can-execute check, a direct execute call, and its label
 * text and image.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IAddCommentCommander
    {
        ICommand PerformAddComment { get; }

        bool CanExecuteAddComment { get; }

        void ExecuteAddComment();

        string AddCommentCommandText { get; }

        string AddCommentCommandImage { get; }
    }
}
