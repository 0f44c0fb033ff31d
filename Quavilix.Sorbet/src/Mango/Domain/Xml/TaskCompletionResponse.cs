using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;

namespace Mango.Domain.Xml {

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class TaskCompletionResponse : TaskResponse {

        private DateTime dateCompletedField;

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public DateTime DateCompleted {
            get {
                return this.dateCompletedField;
            }
            set {
                this.dateCompletedField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute("DateCompleted")]
        public string DateCompletedString {
            get { return DateCompleted.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DateCompleted = DateTime.Parse(value); }
        }

        public bool ShouldSerializeDateCompletedString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.DateCompleted);
        }
    }
}
