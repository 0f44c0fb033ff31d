namespace Mango.Domain.Xml {
    using Mango.Domain;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public enum CaptureType {
        
        NotSet,
        
        NfcTag,
        
        QRCode,
        
        Manual,
    }
}
