/*
 * Holds a settable Action that refreshes the toolbar when invoked.
 */
using System;

namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IToolbarRefresher
    {
        Action RefreshToolbar { get; set; }
    }
}
