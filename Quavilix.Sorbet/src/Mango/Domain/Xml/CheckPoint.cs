using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using SQLite.Net.Attributes;

namespace Mango.Domain.Xml
{
    [GeneratedCode("xsd", "4.0.30319.33440")]
    [DebuggerStepThrough()]
    [XmlTypeAttribute(Namespace = "http://www.quavilix.co.uk/Tasking")]
    public class CheckPoint
    {
        public CheckPoint()
        {
            Active = true;
        }

        [XmlAttribute]
        public Guid XmlId { get; set; }

        [XmlAttribute]
        public string CheckPointCode { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string CustomerCode { get; set; }

        [XmlAttribute]
        public string OnSiteInfoUrl { get; set; }

        [XmlAttribute]
        public string OnSiteInfoText { get; set; }

        [XmlAttribute]
        public string OffSiteLookUpTitle { get; set; }

        [XmlAttribute]
        public string OffSiteLookUpBody { get; set; }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Active { get; set; }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeActive()
        {
            return !this.Active;
        }

        [XmlAttribute]
        public bool OffsiteInfoExists { get; set; }

        [XmlIgnore]
        public Guid? TaskTypeXmlId { get; set; }

        [XmlAttribute("TaskTypeXmlId")]
        public string TaskTypeXmlIdAsString
        {
            get
            {
                return !TaskTypeXmlId.HasValue ? string.Empty : XmlConvert.ToString(TaskTypeXmlId.Value);
            }
            set
            {
                TaskTypeXmlId = string.IsNullOrEmpty(value) ? null : new Guid?(XmlConvert.ToGuid(value));
            }
        }

        [XmlAttribute("TaskTypeOption")]
        public int TaskTypeOptionId { get; set; }

        public TaskTypeOption TaskTypeOption
        {
            get { return (TaskTypeOption)TaskTypeOptionId; }
        }

        [PrimaryKey, AutoIncrement,XmlIgnore]
        public int Id { get; set; }

        [XmlIgnore]
        public int ParentId { get; set; }

        [XmlIgnore]
        public CheckpointParentType ParentType { get; set; }
    }
}
