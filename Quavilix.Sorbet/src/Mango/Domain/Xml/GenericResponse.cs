/*
 * Base for response types, holding shared id, GPS, device, login and notes fields, with
 * serialization conditions for the id and GPS element.
 */
using System;
using System.Xml.Serialization;

namespace Mango.Domain.Xml
{
    public abstract class GenericResponse
    {
        [XmlAttribute]
        public Guid XmlId { get; set; }

        [XmlElement]
        public Gps Gps { get; set; }

        [XmlAttribute]
        public string Device { get; set; }

        [XmlAttribute]
        public string LoginName { get; set; }

        [XmlAttribute]
        public string Notes { get; set; }

        public bool ShouldSerializeXmlId()
        {
            return Helpers.ShouldSerialize(XmlId);
        }

        // ReSharper disable once UnusedMember.Global - used by XmlSerializer
        public bool ShouldSerializeGps()
        {
            // Writes Gps only when both Lat and Long are non-zero, so a reading at exactly 0
            // latitude is omitted.
            return (Gps != null && Gps.ShouldSerializeLat() && Gps.ShouldSerializeLong());
        }
    }
}
