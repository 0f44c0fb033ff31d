namespace Mango.Domain.Xml {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute("VisualElementBind", Namespace="http://www.quavilix.co.uk/Tasking")]
    [System.Xml.Serialization.XmlRootAttribute("VisualElementBind", Namespace="http://www.quavilix.co.uk/Tasking", IsNullable=false)]
    public class VisualElementBind {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Guid VisualElementXmlId { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Match { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ActionType Action { get; set; }
        [SQLite.Net.Attributes.PrimaryKey]
        [SQLite.Net.Attributes.AutoIncrement]
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public int Id { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public System.Guid SourceVisualElementXmlId { get; set; }
    }
}
