/*
 * Treats two locations as equal when XmlId, ParentId and ParentType all match. Nulls never match,
 * and the hash ignores its argument.
 */
using System.Collections.Generic;
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.MangoModel
{
    public class LocationEqualityComparer : IEqualityComparer<Location>
    {
		public bool Equals(Location x, Location y)
		{
			return 	x != null && y != null &&
                    x.XmlId == y.XmlId &&
                    x.ParentId == y.ParentId &&
			        x.ParentType == y.ParentType;
		}

		public int GetHashCode(Location obj)
		{
			return base.GetHashCode();
		}
    }
}
