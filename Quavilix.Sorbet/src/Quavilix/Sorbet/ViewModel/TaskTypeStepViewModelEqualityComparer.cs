/*
 * Compares task type step view models by XmlId alone; any null argument, including two nulls,
 * makes them unequal.
 */
using System.Collections.Generic;

namespace Quavilix.Sorbet.ViewModel
{
    public class TaskTypeStepViewModelEqualityComparer : IEqualityComparer<TaskTypeStepViewModel>
    {
        public bool Equals(TaskTypeStepViewModel x, TaskTypeStepViewModel y)
        {
            if (x != null && y != null)
                return x.XmlId == y.XmlId;
            else
                return false;
        }

        public int GetHashCode(TaskTypeStepViewModel obj)
        {
            // Returns the comparer's own hash code, so every step gets the same value regardless
            // of its XmlId.
            return GetHashCode();
        }
    }
}
