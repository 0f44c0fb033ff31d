using System.Collections.Generic;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Identity is the XmlId alone, so a refreshed job with changed details still matches the job
    /// held before. (The class name is spelt as its caller spells it.)
    /// </summary>
    public class RunSheetJobEquatityComparer : IEqualityComparer<RunSheetJob>
    {
        public bool Equals(RunSheetJob x, RunSheetJob y)
        {
            // Two nulls count as unequal, as in the other comparers.
            return x != null && y != null && x.XmlId == y.XmlId;
        }

        public int GetHashCode(RunSheetJob runSheetJob)
        {
            // One hash for every job, as in the other comparers, so matching is left to Equals.
            return base.GetHashCode();
        }
    }
}
