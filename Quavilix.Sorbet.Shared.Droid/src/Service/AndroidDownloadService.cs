using System.IO;
using System.Net;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Downloads a document into the app's download folder, under its document name, and opens
    /// the saved file for reading. A failed download throws.
    /// </summary>
    public class AndroidDownloadService : IDownloadService
    {
        private static readonly string DownloadFolder =
            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Download");

        public Stream DownloadPdfStream(string url, string documentName)
        {
            Directory.CreateDirectory(DownloadFolder);
            var path = Path.Combine(DownloadFolder, Path.GetFileName(documentName));
            using (var client = new WebClient())
            {
                client.DownloadFile(url, path);
            }

            return File.OpenRead(path);
        }
    }
}
