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
    public class TaskCancellationResponse : TaskResponse {

        private System.DateTime dateCancelledField;

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public System.DateTime DateCancelled {
            get {
                return this.dateCancelledField;
            }
            set {
                this.dateCancelledField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute("DateCancelled")]
        public string DateCancelledString {
            get { return DateCancelled.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DateCancelled = DateTime.Parse(value); }
        }

        public bool ShouldSerializeDateCancelledString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.DateCancelled);
        }
    }
}
