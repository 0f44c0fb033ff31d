/*
 * XML element in the Tasking namespace that names a feature through string XmlId and Name
 * attributes.
 */
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    [XmlType(Namespace = "http://www.vendor.example/Tasking", AnonymousType = true)]
    public class Feature
    {
        [XmlAttribute]
        public string XmlId { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }
}
