using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A captured signature image, kept beside the task response that names it by XmlId.
    /// </summary>
    public class SignatureValue
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public Guid XmlId { get; set; }

        public Guid TaskXmlId { get; set; }

        public string SignatureAsBase64String { get; set; }
    }
}
