using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Groups the "Third" ICommand with a bool gate, a parameterless execute method, and text and
    /// image strings.
    /// </summary>
    public interface IThirdCommander
    {
        ICommand PerformThird { get; }

        bool CanExecuteThird { get; }

        void ExecuteThird();

        string ThirdCommandText { get; }

        string ThirdCommandImage { get; }
    }
}
