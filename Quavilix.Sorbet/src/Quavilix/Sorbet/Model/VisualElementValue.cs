/*
 * SQLite row storing one string value against a visual element's XmlId.
 */
using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class VisualElementValue
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public Guid     VisualElementXmlId   { get; set; }
        public string   Value        { get; set; }
    }
}
