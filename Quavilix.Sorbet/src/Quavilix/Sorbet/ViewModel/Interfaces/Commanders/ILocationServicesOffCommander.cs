/*
 * Exposes the LocationServicesOff action as an ICommand with an availability flag, run method and
 * label text, plus a read-only LocationServicesOff flag.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ILocationServicesOffCommander
    {
        ICommand PerformLocationServicesOff { get; }
        bool CanExecuteLocationServicesOff { get; }
        void ExecuteLocationServicesOff();
        string LocationServicesOffCommandText { get; }
        bool LocationServicesOff { get; }
    }
}
