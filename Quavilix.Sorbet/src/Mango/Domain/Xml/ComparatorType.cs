namespace Mango.Domain.Xml {
    using Mango.Domain;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public enum ComparatorType {
        
        none = 1,
        
        eq = 2, 
        
        lt = 3,
        
        gt = 4, 
        
        le = 5, 
        
        ge = 6,
    }
}
