using System.Xml.Serialization;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Result document of every SOAP call. Success and Message are attributes of the root; the
    /// payload is the Data element.
    /// </summary>
    [XmlType(Namespace = "http://www.vendor.example/Tasking", AnonymousType = true)]
    [XmlRoot(Namespace = "http://www.vendor.example/Tasking", IsNullable = false)]
    public class Response
    {
        [XmlAttribute]
        public bool Success { get; set; }

        [XmlAttribute]
        public string Message { get; set; }

        public Data Data { get; set; }
    }
}
