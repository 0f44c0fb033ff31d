using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class ListVisualElement : VisualElement
    {
        public ValuePair DefaultValue { get; set; }

        [XmlArrayItem("Value", IsNullable = false)]
        public List<ValuePair> Values { get; set; }

        [XmlAttributeAttribute(AttributeName = "MultiSelect")]
        public bool MultiSelect { get; set; }

        [XmlAttributeAttribute(AttributeName = "Style")]
        public ListStyle Style { get; set; }

        [XmlAttribute]
        public int MinCount { get; set; }

        [XmlAttribute]
        public int MaxCount { get; set; }

        [XmlAttribute]
        public string ValuesSource { get; set; }
    }
}
