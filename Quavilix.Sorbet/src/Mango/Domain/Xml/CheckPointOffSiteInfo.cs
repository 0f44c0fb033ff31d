/*
 * Carries a checkpoint's off-site lookup details as four plain attributes on an anonymous,
 * un-namespaced root element, with no conditional serialization.
 */
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class CheckPointOffSiteInfo
    {
        [XmlAttribute]
        public string CompanyName { get; set; }

        [XmlAttribute]
        public string CheckPointName { get; set; }

        [XmlAttribute]
        public string OffSiteLookUpTitle { get; set; }

        [XmlAttribute]
        public string OffSiteLookUpBody { get; set; }
    }
}
