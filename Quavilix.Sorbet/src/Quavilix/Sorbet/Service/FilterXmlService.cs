using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;
using System;

namespace Quavilix.Sorbet.Service
{
    /// <summary>
    /// Builds the Filter document that RequestWorkloadOptions and RequestSmartDocs send, telling
    /// the server which site or roster the request is about.
    /// </summary>
    public class FilterXmlService : IFilterXmlService
    {
        /// <summary>
        /// The scanned checkpoint and the time of the scan. A tag without a code gives no criteria,
        /// so the result is empty and the caller makes no request.
        /// </summary>
        public string CreateFilterXml(CheckpointTag checkpointTag)
        {
            if (string.IsNullOrEmpty(checkpointTag?.Code))
            {
                return string.Empty;
            }

            return new Filter
            {
                ScanValid = true,
                CheckpointCode = checkpointTag.Code,
                ScannedDateTime = checkpointTag.CreatedDateTime
            }.Serialize(omitXmlDeclaration: true);
        }

        public string CreateFilterXml(Guid rosterXmlId)
        {
            return new Filter { RosterXmlId = rosterXmlId }.Serialize(omitXmlDeclaration: true);
        }
    }
}
