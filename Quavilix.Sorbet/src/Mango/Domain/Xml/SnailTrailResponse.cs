using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class SnailTrailResponse : GenericResponse {
    }
}
