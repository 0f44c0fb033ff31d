/*
 * Declares removing one selected item in two forms: a plain one with a parameterless run method,
 * and a generic one.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRemoveSelectedItemCommander
    {
        ICommand PerformRemoveSelectedItem { get; }
        bool CanExecuteRemoveSelectedItem { get; }
        void ExecuteRemoveSelectedItem();
    }

    /// <summary>
    /// T is contravariant, so a commander for a base type can be used where one for a derived type
    /// is expected.
    /// </summary>
    public interface IRemoveSelectedItemCommander<in T>
    {
        bool CanExecuteRemoveSelectedItem { get; }
        ICommand PerformRemoveSelectedItem { get; }
        void ExecuteRemoveSelectedItem(T t);
    }
}
