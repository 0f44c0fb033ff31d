using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    /// <summary>
    /// Exposes a terms-and-conditions ICommand, its bool gate and a parameterless execute method,
    /// with a text string but no image.
    /// </summary>
    public interface IViewTandCCommander
    {
        ICommand PerformViewTandC { get; }

        bool CanExecuteViewTandC { get; }

        void ExecuteViewTandC();

        string ViewTandCCommandText { get; }
    }
}
