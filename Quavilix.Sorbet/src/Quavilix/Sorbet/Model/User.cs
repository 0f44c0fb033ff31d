/*
 * User as read from XML: account key, name and login are attributes, while Features and Edition
 * come as child elements. UserEdition keeps every field as a raw string, ExpiryDate and IsTrial
 * included, so nothing is parsed or checked on read.
 */
using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    [XmlType(AnonymousType = true, Namespace="http://www.vendor.example/Tasking")]
    public class User
    {
        public Features Features { get; set; }
        public UserEdition Edition { get; set; }

        [XmlAttribute]
        public string AccountKey { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string LoginName { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.vendor.example/Tasking")]
    public class UserEdition
    {
        [XmlAttribute]
        public string XmlId { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string ExpiryDate { get; set; }
        [XmlAttribute]
        public string IsTrial { get; set; }
    }
}
