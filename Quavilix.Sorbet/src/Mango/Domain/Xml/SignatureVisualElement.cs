using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;


namespace Mango.Domain.Xml
{
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class SignatureVisualElement : VisualElement
    {
        private string signatureValidationRuleField;

        private string signatureValidationErrorField;

        private bool invertField;

        private TextRestriction restrictionField;

        private int maxLengthField;

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string SignatureValidationRule {
            get {
                return this.signatureValidationRuleField;
            }
            set {
                this.signatureValidationRuleField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string SignatureValidationError {
            get {
                return this.signatureValidationErrorField;
            }
            set {
                this.signatureValidationErrorField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(false)]
        public bool Invert {
            get {
                return this.invertField;
            }
            set {
                this.invertField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public TextRestriction Restriction {
            get {
                return this.restrictionField;
            }
            set {
                this.restrictionField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public int MaxLength {
            get {
                return this.maxLengthField;
            }
            set {
                this.maxLengthField = value;
            }
        }

        public bool ShouldSerializeRestriction()
        {
            return this.restrictionField != TextRestriction.None;
        }
        
        public bool ShouldSerializeMaxLength()
        {
            return this.maxLengthField != 0;
        }
    }
}
