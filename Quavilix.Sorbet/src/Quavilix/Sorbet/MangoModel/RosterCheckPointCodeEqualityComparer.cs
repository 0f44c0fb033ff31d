/*
 * Matches rows by RosterId and CheckPointCode and ignores Id, so two stored copies of the same
 * code compare equal. Nulls never match, and all items share one hash.
 */
using System.Collections.Generic;

namespace Quavilix.Sorbet.MangoModel
{
    public class RosterCheckPointCodeEqualityComparer : IEqualityComparer<RosterCheckPointCode>
    {
        public bool Equals(RosterCheckPointCode x, 
            RosterCheckPointCode y)
        {
            return x != null && y != null &&
                x.RosterId == y.RosterId &&
                x.CheckPointCode == y.CheckPointCode;
        }

        public int GetHashCode(RosterCheckPointCode obj)
        {
            return base.GetHashCode();
        }
    }
}
