using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class AssignTaskInstruction
    {
        public AssignTaskInstruction()
        {
            NullWhenMissing = false;
        }

       
        [XmlAttribute]
        public string LoginName { get; set; }

        [XmlAttribute]
        public Guid TaskXmlId { get; set; }

        [XmlIgnore]
        public DateTime ScheduleDate { get; set; }
        
        [XmlAttribute("ScheduleDate")]
        public string ScheduleDateString 
        {
            get { return ScheduleDate.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { ScheduleDate = DateTime.Parse(value); }
        }

        [XmlAttribute]
        public int ExpectedDuration { get; set; }

        [System.ComponentModel.DefaultValueAttribute(false)]
        [XmlAttribute]
        public bool NullWhenMissing { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeScheduleDateString()
        {
            return Helpers.ShouldSerialize(ScheduleDate);
        }
    }
}
