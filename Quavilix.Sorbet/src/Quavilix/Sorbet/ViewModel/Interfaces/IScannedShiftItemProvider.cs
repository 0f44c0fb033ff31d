/*
 * Extends the start commander with the scanned shift item, its scanned tag and checked id, and the
 * next item and full shift item list. It adds two awaitable shift-end calls.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IScannedShiftItemProvider : IStartCommander
    {
        ShiftItemBaseViewModel ScannedShiftItem { get; set; }

        Guid CheckedShiftItemXmlId { get; set; }

        CheckpointTag ScannedCheckpointTag { get; set; }

        ShiftItemBaseViewModel NextShiftItem { get; }

        List<ShiftItemBaseViewModel> ShiftItems { get; }

        bool AtLeastOneShiftItemInProgress { get; }

        /// <summary>
        /// Both shift-end calls return Task, so callers must await them to know the work has
        /// finished.
        /// </summary>
        Task ProcessShiftEndShiftItem(ShiftItemBaseViewModel shiftEndShiftItem);

        Task PromptForInprogressShiftEnd(ShiftItemBaseViewModel shiftEndShiftItem);
    }
}
