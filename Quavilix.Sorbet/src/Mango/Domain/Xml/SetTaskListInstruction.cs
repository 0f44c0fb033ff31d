using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;


namespace Mango.Domain.Xml
{
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class SetTaskListInstruction {

        private System.Guid xmlIdField;

        private string titleField;

        private string descriptionField;

        private string userXmlIdField;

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
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute("")]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string UserXmlId {
            get {
                return this.userXmlIdField;
            }
            set {
                this.userXmlIdField = value;
            }
        }
        
        public bool ShouldDescription() {
            return !String.IsNullOrWhiteSpace(this.Description);
        }
    }
}
