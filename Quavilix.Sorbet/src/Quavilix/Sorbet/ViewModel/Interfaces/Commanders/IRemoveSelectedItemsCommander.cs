/*
 * Declares removing several selected items, in a plain and a generic form, each exposing a
 * bindable command, availability flag, run method, label text, and the list of single-item
 * commanders it groups.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRemoveSelectedItemsCommander
    {
        ICommand PerformRemoveSelectedItems { get; }
        bool CanExecuteRemoveSelectedItems { get; }
        void ExecuteRemoveSelectedItems();
        string RemoveSelectedItemsCommandText { get; }
        List<IRemoveSelectedItemCommander> GroupedRemoveSelectedItemCommanders { get; }
    }

    /// <summary>
    /// T carries no variance here because it appears inside List&lt;&gt;, which is invariant in its
    /// element type.
    /// </summary>
    public interface IRemoveSelectedItemsCommander<T>
    {
        ICommand PerformRemoveSelectedItems { get; }
        bool CanExecuteRemoveSelectedItems { get; }
        void ExecuteRemoveSelectedItems();
        string RemoveSelectedItemsCommandText { get; }
        List<IRemoveSelectedItemCommander<T>> GroupedRemoveSelectedItemCommanders { get; }
    }
}
