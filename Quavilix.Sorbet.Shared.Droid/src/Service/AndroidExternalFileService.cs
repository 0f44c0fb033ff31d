using System;
using System.IO;
using System.Threading.Tasks;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// Writes text files (the XML of submitted forms) to the app's external files folder, where
    /// they can be copied off the device; writing there needs no permission.
    /// </summary>
    public class AndroidExternalFileService : IExternalFileService
    {
        private static readonly string ExternalFilesFolder =
            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ExternalFiles");

        public async Task<bool> WriteToFile(string filename, string text)
        {
            try
            {
                Directory.CreateDirectory(ExternalFilesFolder);
                using (var writer = new StreamWriter(Path.Combine(ExternalFilesFolder, Path.GetFileName(filename))))
                {
                    await writer.WriteAsync(text);
                }

                return true;
            }
            catch (Exception exception)
            {
                exception.Tag(nameof(WriteToFile));
                return false;
            }
        }
    }
}
