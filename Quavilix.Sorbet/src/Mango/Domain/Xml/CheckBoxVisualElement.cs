using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class CheckBoxVisualElement : VisualElement
    {
        [XmlAttribute]
        public bool DefaultValue { get; set; }

        [XmlAttribute]
        [System.ComponentModel.DefaultValueAttribute(CheckBoxStyle.Check)]
        public CheckBoxStyle Style { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeStyle()
        {
            return Style != CheckBoxStyle.Check;
        }
    }
}
