/*
 * Carries a shift-item response as XML attributes on top of GenericResponse. The shift-item id is
 * written only once a value has been assigned, which the Specified flag tracks. CallTime travels
 * as text through CallTimeString, since the DateTime property itself is ignored by the serializer.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    public class ShiftItemResponse : GenericResponse
    {
        private System.Guid shiftItemXmlIdField;

        private System.DateTime callTimeField;

        private string activityField;

        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute("00000000-0000-0000-0000-000000000000")]
        public System.Guid ShiftItemXmlId
        {
            get
            {
                return this.shiftItemXmlIdField;
            }
            set
            {
                this.shiftItemXmlIdField = value;
                // Any assignment marks the id as present, including Guid.Empty and the assignment
                // the serializer makes when reading the attribute.
                this.ShiftItemXmlIdSpecified = true;
            }
        }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool ShiftItemXmlIdSpecified { get; set; }

        /// <remarks/>
        [XmlIgnoreAttribute()]
        public System.DateTime CallTime
        {
            get
            {
                return this.callTimeField;
            }
            set
            {
                this.callTimeField = value;
            }
        }

        /// <remarks/>
        [XmlAttributeAttribute("CallTime")]
        public string CallTimeString
        {
            // Formatting uses the invariant culture and ends with the UTC offset. No
            // ShouldSerialize method exists for this attribute, so it is written even when
            // CallTime is still default.
            get { return CallTime.ToString("yyyy-MM-ddTHH:mm:sszzzz", CultureInfo.InvariantCulture); }
            // DateTime.Parse without a provider reads with the current culture.
            set { CallTime = DateTime.Parse(value); }
        }

        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Activity
        {
            get
            {
                return this.activityField;
            }
            set
            {
                this.activityField = value;
            }
        }

        /// <summary>
        /// XmlSerializer calls this by naming convention to decide whether the attribute is
        /// written.
        /// </summary>
        public bool ShouldSerializeShiftItemXmlId()
        {
            return this.ShiftItemXmlIdSpecified;
        }

    }
}
