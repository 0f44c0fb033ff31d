/*
 * Root payload in the Tasking XML namespace. Each property is a child element, and any element
 * missing from the input leaves its property at its default.
 */
using System.Xml.Serialization;
using Mango.Domain.Xml;

namespace Quavilix.Sorbet.Model
{
    [XmlType(Namespace = "http://www.vendor.example/Tasking", AnonymousType = true)]
    public class Data
    {
        public WebServiceLocation WebServiceLocation { get; set; }

        public User User { get; set; }

        public Tasking Tasking { get; set; }

        public CompatibilityCheck CompatibilityCheck { get; set; }

        public ServerCompatibilityVersion ServerCompatibilityVersion { get; set; }
    }
}
