using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A queued Tasking document waiting for upload. TaskXmlId is Guid.Empty for responses that
    /// belong to no task.
    /// </summary>
    public class TaskingResponse
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public Guid TaskXmlId { get; set; }

        public string Xml { get; set; }
    }
}
