/*
 * Declares building DOL entries and comments from ids, a cancel-step id and a stack of task type
 * step view models.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.ViewModel;
using System;
using System.Collections.Generic;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IDOLService
    {
        DOLEntry CreateEntry(Guid xmlId, Guid cancelStepXmlId, Stack<TaskTypeStepViewModel> steps);

        /// <summary>
        /// CreateEntryComment and CreateComment have identical signatures, so only their names tell
        /// them apart.
        /// </summary>
        DOLEntryComment CreateEntryComment(Guid xmlId, Guid entryXmlId, Guid cancelStepXmlId, Stack<TaskTypeStepViewModel> steps);

        DOLEntryComment CreateComment(Guid xmlId, Guid entryXmlId, Guid cancelStepXmlId, Stack<TaskTypeStepViewModel> steps);
    }
}
