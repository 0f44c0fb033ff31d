/*
 * Abstract response base that adds a task id attribute. Whether it is written is decided by
 * Helpers.ShouldSerialize, and subclasses may override that decision.
 */
using System;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{

    public abstract class TaskResponse : GenericResponse {

        private System.Guid taskXmlIdField;

        /// <remarks/>
        [XmlAttributeAttribute()]
        public System.Guid TaskXmlId {
            get {
                return this.taskXmlIdField;
            }
            set {
                this.taskXmlIdField = value;
            }
        }

        public virtual bool ShouldSerializeTaskXmlId()
        {
            return Helpers.ShouldSerialize<Guid>(this.TaskXmlId);
        }
    }
}
