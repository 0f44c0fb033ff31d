/*
 * Wraps one RecentListEntry for display, exposing its creation time and text as read-only
 * properties over the stored entry.
 */
using System;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;

namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Read-only wrapper showing one recent entry with its text and creation time.
    /// </summary>
    public class RecentListEntryViewModel : ExtendedViewModelBase
    {
        private readonly RecentListEntry _recentListEntry;
        public RecentListEntryViewModel(RecentListEntry recentListEntry, IAggregateService aggregateService) : base(aggregateService)
        {
            // The entry is stored as given, without a check, and both properties read from it on
            // each access instead of copying values here.
            _recentListEntry = recentListEntry;
        }

        public DateTime CreatedDateTime => _recentListEntry.CreatedDateTime;
        public string Text => _recentListEntry.Text;
    }
}
