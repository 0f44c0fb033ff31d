/*
 * Picks the next item to do: across all top-level items, the not-completed child with the lowest
 * CallSequence, with ties kept in list order because OrderBy is stable. Top-level items are never
 * returned, and null comes back when no child is left or the helper is not a TaskListViewModel.
 */
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.Service.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Quavilix.Sorbet.Service
{
    public class TaskListNextShiftItemService : INextShiftItemService
    {
        public TaskListNextShiftItemService()
        {

        }

        public ShiftItemBaseViewModel GetNextShiftItem<T>(T helper)
        {
            TaskListViewModel vm = helper as TaskListViewModel;
            if (vm != null)
            {
                var incompleteChildren = new List<ShiftItemBaseViewModel>();
                foreach (var shiftItem in vm.ShiftItems)
                {
                    incompleteChildren.AddRange(shiftItem.Children.Where(child => child.IsCompleted == false));
                }

                var orderedIncompleteChildren = incompleteChildren.OrderBy(shiftItem => shiftItem.CallSequence);
                return orderedIncompleteChildren.FirstOrDefault();
            }

            return null;
        }
    }
}
