/*
 * XML element in the Tasking namespace that carries a single AppAction as an attribute.
 */
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    [XmlType(Namespace = "http://www.vendor.example/Tasking", AnonymousType = true)]
    public class CompatibilityCheck
    {
        [XmlAttribute]
        public AppAction AppAction { get; set; }
    }
}
