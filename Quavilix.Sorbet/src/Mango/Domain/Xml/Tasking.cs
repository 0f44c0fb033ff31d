using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;

namespace Mango.Domain.Xml
{
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.quavilix.co.uk/Tasking")]
    [XmlRootAttribute(Namespace = "http://www.quavilix.co.uk/Tasking", IsNullable = false)]
    public class Tasking : TaskingType
    {
    }
}
