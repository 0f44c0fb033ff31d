using System;
using System.IO;
using System.Linq;
using Android.App;
using Quavilix.AndroidHost;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// The app as the host program starts it (MainActivity created, started and resumed on its own
    /// main thread, headless Xamarin.Forms), pointed at the stand-in tasking server. The app is a process-wide singleton, so it is started
    /// once and every test class of the "App" collection shares it.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public AppFixture()
        {
            // The run settings that the test project writes give the tests a scratch home of
            // their own: each run starts from a newly installed app, with no database or stored
            // logon of a former run.
            var home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (Path.GetFileName(home) == ScratchHome)
            {
                if (Directory.Exists(home))
                {
                    Directory.Delete(home, true);
                }
                Directory.CreateDirectory(home);
            }

            Server = new ServerFixture();
            Host = Host.Start(Server.SoapUrl);
            StartErrors = string.Join(Environment.NewLine, AlertDialog.Showing.Select(dialog => dialog.Title + ": " + dialog.Message));
        }

        private const string ScratchHome = "apphome";

        public Host Host { get; }

        public ServerFixture Server { get; }

        /// <summary>
        /// What the activity's error dialog shows after the start; empty when the app started.
        /// </summary>
        public string StartErrors { get; }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
