using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class NotificationAcknowledgedResponse : GenericResponse
    {
        [XmlAttribute]
        public string AcknowledgementCode { get; set; }

        [XmlIgnore]
        public DateTime DateAcknowledged { get; set; }

        [XmlAttribute("DateAcknowledged")]
        public string DateAcknowledgedString
        {
            get { return DateAcknowledged.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DateAcknowledged = DateTime.Parse(value); }
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeDateAcknowledgedString()
        {
            return Helpers.ShouldSerialize(DateAcknowledged);
        }
    }
}
