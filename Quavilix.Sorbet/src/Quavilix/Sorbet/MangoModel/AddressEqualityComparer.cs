/*
 * Matches addresses on LocationId, Line1, Line2, Town and Postcode, all exactly. A null on either
 * side gives false. GetHashCode returns the comparer's own hash, so hashed lookups rely on Equals.
 */
using System.Collections.Generic;
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.MangoModel
{
    public class AddressEqualityComparer : IEqualityComparer<Address>
    {
        public bool Equals(Address x, Address y)
        {
            return x != null && y != null &&
                x.LocationId == y.LocationId &&
                x.Line1 == y.Line1 &&
                x.Line2 == y.Line2 &&
                x.Town == y.Town &&
                x.Postcode == y.Postcode;
        }

        public int GetHashCode(Address obj)
        {
            return base.GetHashCode();
        }
    }
}
