using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Groups an "up" ICommand with its bool gate, a parameterless execute method, and text and
    /// image strings.
    /// </summary>
    public interface IUpCommander
    {
        ICommand PerformUp { get; }

        bool CanExecuteUp { get; }

        void ExecuteUp();

        string UpCommandText { get; }

        string UpCommandImage { get; }
    }
}
