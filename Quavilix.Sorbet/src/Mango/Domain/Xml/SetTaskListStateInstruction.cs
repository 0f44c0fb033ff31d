using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class SetTaskListStateInstruction {

        private System.Guid xmlIdField;

        private bool removeField;
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public System.Guid XmlId {
            get {
                return this.xmlIdField;
            }
            set {
                this.xmlIdField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public bool Remove {
            get {
                return this.removeField;
            }
            set {
                this.removeField = value;
            }
        }
    }
}
