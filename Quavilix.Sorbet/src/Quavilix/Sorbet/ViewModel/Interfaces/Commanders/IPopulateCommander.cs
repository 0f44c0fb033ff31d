/*
 * Exposes the Populate action to bindings as an ICommand, with an availability flag, label text
 * and image strings, and a run method taking a PopulationType argument.
 */
using System.Windows.Input;
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IPopulateCommander
    {
        ICommand PerformPopulate { get; }
        bool CanExecutePopulate { get; }
        void ExecutePopulate(PopulationType populationType);
        string PopulateCommandText { get; }
        string PopulateCommandImage { get; }
    }
}
