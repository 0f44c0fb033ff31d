/*
 * Pairs match on ParentXmlId, Key and Value, so the same key and value under another parent
 * differ. Nulls never match, and hashing ignores the pair.
 */
using System.Collections.Generic;
using Mango.Domain.Xml;

namespace Quavilix.Sorbet.MangoModel
{
    public class ValuePairEqualityComparer : IEqualityComparer<ValuePair>
    {
        public bool Equals(ValuePair x, ValuePair y)
        {
            return x != null && y != null &&
                x.ParentXmlId == y.ParentXmlId &&
                x.Key == y.Key &&
                x.Value == y.Value;
        }

        public int GetHashCode(ValuePair valuePair)
        {
            return base.GetHashCode();
        }
    }
}
