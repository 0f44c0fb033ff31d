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
    public class TaskReleasedResponse : TaskResponse {

        private System.DateTime dateReleasedField;

        private string reassignedToLoginNameField;

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public System.DateTime DateReleased {
            get {
                return this.dateReleasedField;
            }
            set {
                this.dateReleasedField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute("DateReleased")]
        public string DateReleasedString {
            get { return DateReleased.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DateReleased = DateTime.Parse(value); }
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

        public bool ShouldSerializeDateReleasedString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.DateReleased);
        }

    }
}
