/*
 * Service address read from a Url attribute in the Tasking XML namespace.
 */
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    [XmlType(AnonymousType=true, Namespace="http://www.vendor.example/Tasking")]
    public class WebServiceLocation
    {
        [XmlAttribute]
        public string Url { get; set; }
    }
}
