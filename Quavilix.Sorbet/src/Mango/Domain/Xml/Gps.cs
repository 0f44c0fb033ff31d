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
    public class Gps
    {
        [XmlAttribute]
        public double Lat { get; set; }

        [XmlAttribute]
        public double Long { get; set; }

        [XmlIgnore]
        public DateTime Time { get; set; }
        
        [XmlAttribute("Time")]
        public string TimeString
        {
            get { return Time.ToString("yyyy-MM-ddTHH:mm:ss.fffzzzz", CultureInfo.InvariantCulture); }
            set { Time = DateTime.Parse(value); }
        }

        public bool ShouldSerializeLat()
        {
            return Helpers.ShouldSerialize(Lat);
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeLong()
        {
            return Helpers.ShouldSerialize(Long);
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeTimeString()
        {
            return Helpers.ShouldSerialize(Time);
        }
    }
}
