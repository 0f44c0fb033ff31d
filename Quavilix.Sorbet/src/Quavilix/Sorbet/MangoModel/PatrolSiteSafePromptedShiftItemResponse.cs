using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using Mango.Domain.Xml;

namespace Quavilix.Sorbet.MangoModel
{
    /// <summary>
    /// Sent when the user is asked whether the patrol site is safe; the answer follows
    /// as a PatrolSiteSafeAcknowledgedShiftItemResponse. Adds no fields.
    /// </summary>
    [GeneratedCode("xsd", "4.0.30319.33440"), DebuggerStepThrough, XmlType(Namespace="http://www.vendor.example/Tasking")]
    public class PatrolSiteSafePromptedShiftItemResponse : ShiftItemResponse
    {
    }
}
