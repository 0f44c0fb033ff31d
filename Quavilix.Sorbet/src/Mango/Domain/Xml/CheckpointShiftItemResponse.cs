using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class CheckpointShiftItemResponse : ShiftItemResponse
    {
        public ValuePair Value { get; set; }

        private bool _enRoute;
         
        [XmlAttribute()]
        public bool EnRoute
        {
            get { return _enRoute; }
            set
            {
                _enRoute = value;
                EnRouteSpecified = true;
            }
        }

        [XmlIgnore]
        public bool EnRouteSpecified { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeEnRoute()
        {
            return EnRouteSpecified;
        }

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(null)]
        public string CheckPointCode { get; set; }

        public bool ShouldCheckPointCode()
        {
            return !string.IsNullOrWhiteSpace(CheckPointCode);
        }
    }
}
