/*
 * Decides whether a task-list item may be checked off and returns a CanCheckResult. The helper
 * must be a TaskListViewModel, which supplies the logon state, the item list, the next item and
 * Uncheck; a helper of any other type yields Failure. Approving an item can itself uncheck the
 * top-level item that is currently checked, so a call can change view-model state as well as
 * report on it. Each Success stamps LastSuccessfulCheck, and for ten seconds after that every
 * call, for any item, returns PleaseWait before any other test runs.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.ViewModel.Interfaces;
using System;
using System.Linq;

namespace Quavilix.Sorbet.Service
{
    public class TaskListCanCheckService : ICanCheckService
    {
        public TaskListCanCheckService()
        {

        }

        /// <summary>
        /// DateTime.MinValue means no check has succeeded yet, which turns the ten-second wait off;
        /// later values come from local DateTime.Now.
        /// </summary>
        public DateTime LastSuccessfulCheck { get; set; } = DateTime.MinValue;

        public CanCheckResult CanCheck<T>(ICheckable checkable, T checkHelper)
        {
            // Starts as Failure, so a helper of another type, or an exception anywhere in the try
            // block, returns Failure; each branch assigns result only as its last step.
            var result = CanCheckResult.Failure;

            if (LastSuccessfulCheck != DateTime.MinValue)
            {
                // The bound is inclusive: after a success at time t, a call at t+10s still gets
                // PleaseWait and a call at t+11s goes on.
                if (DateTime.Now <= LastSuccessfulCheck.AddSeconds(10))
                {
                    result = CanCheckResult.PleaseWait;
                    return result;
                }
            }


            if (checkHelper is TaskListViewModel vm)
            {
                try
                {
                    if (!vm.ModelService.Logon.Current)
                    {
                        result = CanCheckResult.CurrentLogonNotSet;
                    }
                    else if (checkable is ShiftItemBaseViewModel shiftItem)
                    {
                        // Completed items pass at once; a checkable of another type falls through
                        // with Failure.
                        if (shiftItem.IsCompleted)
                        {
                            result = CanCheckResult.Success;
                        }
                        else if (!shiftItem.IsChild)
                        {
                            // Only the first checked top-level item is considered; the branches
                            // below uncheck it when a different top-level item is approved.
                            var completedShiftItem = vm.ShiftItems.FirstOrDefault(shiftitem => !shiftitem.IsChild && shiftitem.IsChecked);
                            if (completedShiftItem != null)
                            {
                                // If none of the children are completed then we can check this one off if it's the next item
                                if (completedShiftItem.Children.All(shiftitem => !shiftitem.IsCompleted))
                                {
                                    // All is true for an empty list, so a checked item with no
                                    // children also lands here. The new item passes if it is the
                                    // next item, has the next item among its children, or the next
                                    // item has no expected call time (MinValue); the old checked
                                    // item is then unchecked unless it is this same item. A null
                                    // NextShiftItem throws, and the catch leaves Failure.
                                    if (shiftItem.ShiftItem.XmlId == vm.NextShiftItem.ShiftItem.XmlId)
                                    {
                                        if (completedShiftItem.ShiftItem.XmlId != shiftItem.ShiftItem.XmlId)
                                        {
                                            vm.Uncheck(completedShiftItem);
                                        }
                                        result = CanCheckResult.Success;
                                    }
                                    else if (shiftItem.Children.FirstOrDefault(shiftitem => shiftitem.ShiftItem.XmlId == vm.NextShiftItem.ShiftItem.XmlId) != null)
                                    {
                                        if (completedShiftItem.ShiftItem.XmlId != shiftItem.ShiftItem.XmlId)
                                        {
                                            vm.Uncheck(completedShiftItem);
                                        }
                                        result = CanCheckResult.Success;
                                    }
                                    else if (vm.NextShiftItem.ShiftItem.CallTimeExpected == DateTime.MinValue)
                                    {
                                        if (completedShiftItem.ShiftItem.XmlId != shiftItem.ShiftItem.XmlId)
                                        {
                                            vm.Uncheck(completedShiftItem);
                                        }
                                        result = CanCheckResult.Success;
                                    }
                                    else
                                    {
                                        result = CanCheckResult.Failure;
                                    }
                                }
                                else if (completedShiftItem.Children.All(shiftitem => shiftitem.IsCompleted))
                                {
                                    // Reached only when at least one child exists and every child
                                    // is done; a Job patrol passes without unchecking the old
                                    // item.
                                    if (completedShiftItem.PatrolType == PatrolType.Job)
                                    {
                                        result = CanCheckResult.Success;
                                    }
                                    else if (completedShiftItem.ShiftItem.XmlId == shiftItem.ShiftItem.XmlId)
                                    {
                                        result = CanCheckResult.AtLeastOneChildCompletedWhenCheckingSameShiftItem;
                                    }
                                    else
                                    {
                                        result = CanCheckResult.AtLeastOneChildCompleted;
                                    }
                                }
                                else if (completedShiftItem.ShiftItem.XmlId == shiftItem.ShiftItem.XmlId)
                                {
                                    // Some but not all children are complete; the two results tell
                                    // re-checking the same item apart from checking a different
                                    // one.
                                    result = CanCheckResult.AtLeastOneChildCompletedWhenCheckingSameShiftItem;
                                }
                                else
                                {
                                    result = CanCheckResult.AtLeastOneChildCompleted;
                                }
                            }
                            else
                            {
                                // Nothing is checked yet, so the same three rules apply with
                                // nothing to uncheck.
                                if (shiftItem.ShiftItem.XmlId == vm.NextShiftItem.ShiftItem.XmlId)
                                {
                                    result = CanCheckResult.Success;
                                }
                                else if (shiftItem.Children.FirstOrDefault(shiftitem => shiftitem.ShiftItem.XmlId == vm.NextShiftItem.ShiftItem.XmlId) != null)
                                {
                                    result = CanCheckResult.Success;
                                }
                                else if (vm.NextShiftItem.ShiftItem.CallTimeExpected == DateTime.MinValue)
                                {
                                    result = CanCheckResult.Success;
                                }
                                else
                                {
                                    result = CanCheckResult.Failure;
                                }
                            }
                        }
                        else
                        {
                            // Child items that are not completed pass with no ordering test.
                            result = CanCheckResult.Success;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Tag is the only handling; the exception is not rethrown and result keeps its
                    // last value.
                    ex.Tag("CanCheck");
                }
            }

            if (result == CanCheckResult.Success)
            {
                // Only successes start the ten-second wait; refusals do not.
                LastSuccessfulCheck = DateTime.Now;
            }

            return result;
        }
    }
}
