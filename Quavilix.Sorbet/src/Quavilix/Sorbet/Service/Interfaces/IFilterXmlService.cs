/*
 * Declares building a filter XML string, either from a checkpoint tag or from a roster id.
 */
using Quavilix.Sorbet.Model;
using System;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IFilterXmlService
    {
        string CreateFilterXml(CheckpointTag checkpointTag);

        string CreateFilterXml(Guid rosterXmlId);
    }
}
