/*
 * Declares downloading a PDF from a URL under a document name, returned as a Stream.
 */
using System.IO;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IDownloadService
    {
        Stream DownloadPdfStream(string url, string documentName);
    }
}
