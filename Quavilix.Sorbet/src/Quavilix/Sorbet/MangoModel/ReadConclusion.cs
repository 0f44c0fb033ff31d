/*
 * Declares no members, so it serializes as an empty element with no attributes.
 */
using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    [XmlType(AnonymousType = true)]
    public class ReadConclusion
    {
    }
}
