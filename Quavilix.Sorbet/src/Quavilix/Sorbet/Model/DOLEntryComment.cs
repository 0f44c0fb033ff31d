/*
 * Comment row that maps to SQLite and to XML attributes. DOLEntryXmlId holds a Guid of the same
 * kind as DOLEntry.XmlId, and the image travels as Base64 text. Id is written as a child element
 * because it has no XmlAttribute.
 */
using System;
using System.Xml.Serialization;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    [XmlType(AnonymousType = true)]
    public class DOLEntryComment
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        [XmlAttribute]
        public Guid XmlId { get; set; }

        [XmlAttribute]
        public Guid DOLEntryXmlId { get; set; }

        [XmlAttribute]
        public string Comment { get; set; }

        [XmlAttribute]
        public string ImageBase64 { get; set; }

        [XmlAttribute]
        public string CreatedBy { get; set; }

        [XmlAttribute]
        public DateTime CreatedAt { get; set; }
    }
}
