/*
 * Rosters match on XmlId and status together, so one roster before and after a status change
 * compares unequal. The hash ignores its argument.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    public class RosterEqualityComparer : IEqualityComparer<Roster>
    {
        public bool Equals(Roster x, Roster y)
        {
            return x != null &&
                y != null &&
                x.XmlId == y.XmlId &&
                x.Status == y.Status;
        }

        public int GetHashCode(Roster roster)
        {
            return base.GetHashCode();
        }
    }
}
