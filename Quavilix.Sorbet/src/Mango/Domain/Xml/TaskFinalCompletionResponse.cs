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
    public class TaskFinalCompletionResponse : TaskResponse {

        private DateTime dateFinalCompletedField;

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public DateTime DateFinalCompleted {
            get {
                return this.dateFinalCompletedField;
            }
            set {
                this.dateFinalCompletedField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute("DateFinalCompleted")]
        public string DateFinalCompletedString {
            get { return DateFinalCompleted.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DateFinalCompleted = DateTime.Parse(value); }
        }

        public bool ShouldSerializeDateFinalCompletedString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.DateFinalCompleted);
        }
    }
}
