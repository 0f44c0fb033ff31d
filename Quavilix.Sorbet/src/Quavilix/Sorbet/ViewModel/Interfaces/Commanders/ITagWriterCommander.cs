/*
 * Exposes a tag-writer ICommand together with a bool gate, a parameterless execute method, and
 * text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ITagWriterCommander
    {
        ICommand PerformTagWriter { get; }

        bool CanExecuteTagWriter { get; }

        void ExecuteTagWriter();

        string TagWriterCommandText { get; }

        string TagWriterCommandImage { get; }
    }
}
