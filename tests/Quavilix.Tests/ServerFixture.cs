using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Quavilix.Tests
{
    /// <summary>
    /// Runs the stand-in tasking server (built with the solution) on a free loopback port, with the
    /// sample data, for the tests that go through the app to the back end.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly Process _server;

        public ServerFixture()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Quavilix.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Url = $"http://127.0.0.1:{port}";
            _server = Process.Start(new ProcessStartInfo("dotnet",
                $"\"{Path.Combine(root, "stubs/TaskingServer/bin/Debug/net10.0/TaskingServer.dll")}\" --urls {Url} --data \"{Path.Combine(root, "stubs/TaskingServer/sample.json")}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            _server.OutputDataReceived += (sender, args) => Log.Enqueue(args.Data);
            _server.ErrorDataReceived += (sender, args) => { };
            _server.BeginOutputReadLine();
            _server.BeginErrorReadLine();

            for (var tries = 0; ; tries++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        break;
                    }
                }
                catch (SocketException) when (tries < 100)
                {
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// The SOAP address the app is pointed at; its REST calls go to the same host.
        /// </summary>
        public string Url { get; }

        public string SoapUrl => Url + "/Soap/Salsa.asmx";

        /// <summary>
        /// What the server printed, a line for each call it answered.
        /// </summary>
        public ConcurrentQueue<string> Log { get; } = new ConcurrentQueue<string>();

        public void Dispose()
        {
            if (!_server.HasExited)
            {
                _server.Kill();
            }
            _server.Dispose();
        }
    }
}
