/*
 * References match on XmlId alone. Nulls never match, and every reference gets the comparer's own
 * hash, leaving lookups to Equals.
 */
using System.Collections.Generic;
using Mango.Domain.Xml;

namespace Quavilix.Sorbet.MangoModel
{
    public class XmlIdReferenceEqualityComparer : IEqualityComparer<XmlIdReference>
    {
        public bool Equals(XmlIdReference x, XmlIdReference y)
        {
            return x != null && y != null && x.XmlId == y.XmlId;
        }

        public int GetHashCode(XmlIdReference xmlIdReference)
        {
            return base.GetHashCode();
        }
    }
}
