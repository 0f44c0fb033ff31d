/*
 * Declares entering and leaving group mode as two separate bindable commands, each with its own
 * availability flag and a run method taking the IGroupable concerned, alongside direct Group and
 * Ungroup methods, a settable GroupModeOn flag, read-only flags for showing group or non-group
 * buttons, and settable lists of grouped and associated items.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IGroupModeCommander
    {
        ICommand PerformEnterGroupMode { get; }
        bool CanExecuteEnterGroupMode { get; }
        void ExecuteEnterGroupMode(IGroupable groupable);
        ICommand PerformExitGroupMode { get; }
        bool CanExecuteExitGroupMode { get; }
        void ExecuteExitGroupMode(IGroupable groupable);
        bool GroupModeOn { get; set; }
        bool ShowNonGroupButtons { get; }
        bool ShowGroupButtons { get; }
        List<IGroupable> GroupedItems { get; set; }
        List<IGroupable> AssociatedItems { get; set; }
        void Group(IGroupable groupable);
        void Ungroup(IGroupable groupable);
    }
}
