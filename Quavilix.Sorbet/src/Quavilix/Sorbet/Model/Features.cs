/*
 * Tasking-namespace wrapper holding a single Feature child element, not a list.
 */
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    [XmlType(Namespace = "http://www.vendor.example/Tasking", AnonymousType = true)]
    public class Features
    {
        public Feature Feature { get; set; }
    }
}
