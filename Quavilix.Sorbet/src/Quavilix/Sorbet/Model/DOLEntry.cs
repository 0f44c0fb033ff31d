/*
 * Entry row that maps to SQLite under an auto-increment Id and serialises to XML with its values
 * as attributes. Id has no XmlAttribute, so the serializer writes it as a child element, while
 * XmlId is written as a Guid attribute.
 */
using System;
using System.Xml.Serialization;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    [XmlType(AnonymousType = true)]
    public class DOLEntry
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        [XmlAttribute]
        public Guid XmlId { get; set; }

        [XmlAttribute]
        public string CreatedBy { get; set; }

        [XmlAttribute]
        public DateTime CreatedAt { get; set; }

        [XmlAttribute]
        public string Location { get; set; }

        [XmlAttribute]
        public string Category { get; set; }

        [XmlAttribute]
        public string Subject { get; set; }

        [XmlAttribute]
        public string Title { get; set; }
    }
}
