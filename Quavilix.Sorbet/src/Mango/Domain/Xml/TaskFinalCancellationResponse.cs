namespace Mango.Domain.Xml
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Globalization;
    using System.Xml.Serialization;

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class TaskFinalCancellationResponse : TaskResponse {

        private System.DateTime dateFinalCancelledField;

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public System.DateTime DateFinalCancelled {
            get {
                return this.dateFinalCancelledField;
            }
            set {
                this.dateFinalCancelledField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute("DateFinalCancelled")]
        public string DateFinalCancelledString {
            get { return DateFinalCancelled.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DateFinalCancelled = DateTime.Parse(value); }
        }

        public bool ShouldSerializeDateFinalCancelledString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.DateFinalCancelled);
        }
    }
}
