using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using Mango.Domain.Xml;

namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Sent when the user accepts a patrol. Adds no fields; the element name alone tells
    /// it apart.
    /// </summary>
    [GeneratedCode("xsd", "4.0.30319.33440"), DebuggerStepThrough, XmlType(Namespace="http://www.vendor.example/Tasking")]
    public class PatrolAcceptShiftItemResponse : ShiftItemResponse
    {
    }
}
