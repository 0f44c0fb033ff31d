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
    public class TaskAcceptedResponse : TaskResponse {

        private System.DateTime dateAcceptedField;

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public System.DateTime DateAccepted {
            get {
                return this.dateAcceptedField;
            }
            set {
                this.dateAcceptedField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute("DateAccepted")]
        public string DateAcceptedString {
            get { return DateAccepted.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DateAccepted = DateTime.Parse(value); }
        }

        public bool ShouldSerializeDateAcceptedString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.DateAccepted);
        }

    }
}
