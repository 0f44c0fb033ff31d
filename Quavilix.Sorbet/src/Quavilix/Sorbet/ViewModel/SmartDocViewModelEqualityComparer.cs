/*
 * Treats two document view models as equal when both are non-null and share the same XmlId, so two
 * nulls compare unequal.
 */
using System.Collections.Generic;

namespace Quavilix.Sorbet.ViewModel
{
    public class SmartDocViewModelEqualityComparer : IEqualityComparer<SmartDocViewModel>
    {
        public bool Equals(SmartDocViewModel x, SmartDocViewModel y)
        {
            return x != null && y != null && x.XmlId == y.XmlId;
        }

        public int GetHashCode(SmartDocViewModel obj)
        {
            return GetHashCode();
        }
    }
}
