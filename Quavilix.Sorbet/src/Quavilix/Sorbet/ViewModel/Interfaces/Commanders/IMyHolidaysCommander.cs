/*
 * Exposes the MyHolidays action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMyHolidaysCommander
    {
        ICommand PerformMyHolidays { get; }
        bool CanExecuteMyHolidays { get; }
        void ExecuteMyHolidays();
        string MyHolidaysCommandText { get; }
        string MyHolidaysCommandImage { get; }
    }
}
