using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://www.quavilix.co.uk/Tasking")]
    public class TaskList {

        private System.Guid xmlIdField;

        private string loginNameField;

        private string titleField;

        private string descriptionField;

        private bool lockedField;

        private System.DateTime dateIssuedField;

        private ListAction actionField;

        private bool activeField;

        public TaskList() {
            this.Action = ListAction.Add;
            this.Active = true;
        }

        /// <remarks/>
        [XmlElementAttribute("Task")]
        public List<Task> Task {
            get;
            set;
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public System.Guid XmlId {
            get {
                return this.xmlIdField;
            }
            set {
                this.xmlIdField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string LoginName {
            get {
                return this.loginNameField;
            }
            set {
                this.loginNameField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute("")]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public System.DateTime DateIssued {
            get {
                return this.dateIssuedField;
            }
            set {
                this.dateIssuedField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute("DateIssued")]
        public string DateIssuedString {
            get { return DateIssued.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            set { DateIssued = DateTime.Parse(value); }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(ListAction.Add)]
        public ListAction Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }

        public bool ShouldSerializeLocked()
        {
            return Helpers.ShouldSerialize<Boolean>(this.Locked);
        }
        
        public bool ShouldSerializeDateIssuedString()
        {
            return Helpers.ShouldSerialize<DateTime>(this.DateIssued);
        }

        public bool ShouldSerializeActive()
        {
            return (this.Active == false);
        }

        public bool ShouldDescription() {
            return !String.IsNullOrWhiteSpace(this.Description);
        }
    }
}
