/*
 * Matches coordinates on LocationId and exact Lat and Long equality. A null on either side gives
 * false, and every coordinate gets the comparer's own hash code.
 */
using System.Collections.Generic;
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.MangoModel
{
    public class CoordinateEqualityComparer : IEqualityComparer<Coordinate>
    {
        public bool Equals(Coordinate x, Coordinate y)
        {
            return x != null && y != null &&
                x.LocationId == y.LocationId && 
                x.Lat == y.Lat &&
                x.Long == y.Long;
        }

        public int GetHashCode(Coordinate obj)
        {
            return base.GetHashCode();
        }
    }
}
