using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class IssueTaskListInstruction
    {
        [XmlAttribute]
        public string TaskListXmlId { get; set; }

        [XmlAttribute]
        public string ChildTaskXmlId { get; set; }
    }
}
