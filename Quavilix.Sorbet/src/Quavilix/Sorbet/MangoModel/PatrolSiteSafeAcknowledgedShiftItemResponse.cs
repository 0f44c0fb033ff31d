using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using Mango.Domain.Xml;

namespace Quavilix.Sorbet.MangoModel
{
    [GeneratedCode("xsd", "4.0.30319.33440"), DebuggerStepThrough, XmlType(Namespace="http://www.vendor.example/Tasking")]
    public class PatrolSiteSafeAcknowledgedShiftItemResponse : ShiftItemResponse
    {
        [XmlAttribute]
        public PatrolSiteSafeResponse Response { get; set; }

        [XmlAttribute]
        public string Comment { get; set; }
    }
}
