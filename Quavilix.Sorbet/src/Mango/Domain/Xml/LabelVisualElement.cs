using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute("LabelVisualElement", Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class LabelVisualElement : VisualElement
    {
        private string _textValue;

        private string _format;

        [XmlAttribute]
        public string TextValue
        {
            get { return _textValue; }
            set
            {
                _textValue = value;
                TextValueSpecified = true;
            }
        }

        [XmlIgnore]
        public bool TextValueSpecified { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeTextValue()
        {
            return TextValueSpecified;
        }

        [XmlAttribute]
        public string Format
        {
            get { return _format; }
            set
            {
                _format = value;
                FormatSpecified = true;
            }
        }

        [XmlIgnore]
        public bool FormatSpecified { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeFormat()
        {
            return FormatSpecified;
        }
    }
}
