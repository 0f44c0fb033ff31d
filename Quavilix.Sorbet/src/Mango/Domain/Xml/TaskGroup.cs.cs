using System;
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
    public class TaskGroup : XmlIdReferenceList
    {
        private Guid xmlIdField;

        private string titleField;

        private string descriptionField;

        private bool lockedField;

        private ListAction actionField;

        private bool activeField;

        public TaskGroup()
        {
            this.Locked = false;
            this.Action = ListAction.Add;
            this.Active = true;
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public Guid XmlId
        {
            get
            {
                return this.xmlIdField;
            }
            set
            {
                this.xmlIdField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute("")]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(false)]
        public bool Locked
        {
            get
            {
                return this.lockedField;
            }
            set
            {
                this.lockedField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(ListAction.Add)]
        public ListAction Action
        {
            get
            {
                return this.actionField;
            }
            set
            {
                this.actionField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool Active
        {
            get
            {
                return this.activeField;
            }
            set
            {
                this.activeField = value;
            }
        }

        public bool ShouldSerializeActive()
        {
            return (this.Active == false);
        }

        public bool ShouldDescription()
        {
            return !String.IsNullOrWhiteSpace(this.Description);
        }

    }
}
