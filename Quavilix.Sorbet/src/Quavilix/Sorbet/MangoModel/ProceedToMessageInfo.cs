using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// A message the server asks the app to show before it proceeds, with the outcome of the
    /// operation that led to it.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class ProceedToMessageInfo
    {
        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public string Message { get; set; }

        [XmlAttribute]
        public string LocationName { get; set; }

        [XmlAttribute]
        public ProceedToMessageStatus Status { get; set; }
    }
}
