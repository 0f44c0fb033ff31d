using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class TaskRejectedResponse : TaskResponse {

        private System.DateTime dateRejectedField;

        private string reassignedToLoginNameField;

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public System.DateTime DateRejected {
            get {
                return this.dateRejectedField;
            }
            set {
                this.dateRejectedField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute("DateRejected")]
        public string DateRejectedString {
            get { return DateRejected.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DateRejected = DateTime.Parse(value); }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string ReassignedToLoginName {
            get {
                return this.reassignedToLoginNameField;
            }
            set {
                this.reassignedToLoginNameField = value;
            }
        }

        public bool ShouldSerializeDateRejectedString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.DateRejected);
        }
    }
}
