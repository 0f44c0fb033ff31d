namespace Mango.Domain.Xml {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    [System.Xml.Serialization.XmlRootAttribute("VisualElementBinds", Namespace="http://www.quavilix.co.uk/Tasking", IsNullable=false)]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConfigurationGroup))]
    public class VisualElementBindList {
        [System.Xml.Serialization.XmlElementAttribute("VisualElementBind")]
        public System.Collections.Generic.List<VisualElementBind> VisualElementBind {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class XmlIdReference {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid XmlId { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    [System.Xml.Serialization.XmlRootAttribute("References", Namespace="http://www.quavilix.co.uk/Tasking", IsNullable=false)]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TaskGroup))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecalledTaskList))]
    public class XmlIdReferenceList {
        [System.Xml.Serialization.XmlElementAttribute("Reference")]
        public System.Collections.Generic.List<XmlIdReference> Reference {
            get;
            set;
        }
    }
}
