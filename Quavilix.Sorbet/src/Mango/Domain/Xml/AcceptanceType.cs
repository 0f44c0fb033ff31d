namespace Mango.Domain.Xml {
    using Mango.Domain;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public enum AcceptanceType {
        
        None,
        
        MustAccept,

        CanReject,

        [System.Xml.Serialization.XmlEnumAttribute("MustAccept,CanReject")]
        MustAcceptCanReject,

        [System.Xml.Serialization.XmlEnumAttribute("MustAccept,CanRelease")]
        MustAcceptCanRelease,

        [System.Xml.Serialization.XmlEnumAttribute("MustAccept,CanReject,CanRelease")]
        MustAcceptCanRejectCanRelease,
    }
}
