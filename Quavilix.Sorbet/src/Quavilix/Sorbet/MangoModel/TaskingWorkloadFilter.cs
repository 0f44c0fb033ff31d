/*
 * Same attributes as Filter minus the roster Guid, with no XML namespace or root settings of its
 * own.
 */
using System;
using System.Xml.Serialization;

namespace Quavilix.Sorbet.MangoModel
{
    public class TaskingWorkloadFilter
    {
        [XmlAttribute]
        public bool     ScanValid       { get; set; }

        [XmlAttribute]
        public string   CustomerCode    { get; set; }

        [XmlAttribute]
        public string   CheckpointCode  { get; set; }

        [XmlAttribute]
        public DateTime ScannedDateTime { get; set; }
    }
}
