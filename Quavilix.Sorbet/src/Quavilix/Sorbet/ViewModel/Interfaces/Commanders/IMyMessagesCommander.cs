/*
 * Exposes the MyMessages action to bindings as an ICommand, with an availability flag, a
 * parameterless run method, label text and image strings, and a settable list of MetroTileValue
 * items.
 */
using Quavilix.Sorbet.View.Controls;
using System.Collections.Generic;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMyMessagesCommander
    {
        ICommand PerformMyMessages { get; }
        bool CanExecuteMyMessages { get; }
        void ExecuteMyMessages();
        string MyMessagesCommandText { get; }
        string MyMessagesCommandImage { get; }
        List<MetroTileValue> MyMessagesMetroTileValues { get; set; }
    }
}
