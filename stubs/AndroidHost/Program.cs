// The host program's entry: starts the app (see Host), prints its first page and then acts on one
// typed line at a time until "quit" or the end of input, and then ends the app's main looper.
// "--setting NAME=VALUE" sets a device setting (such as auto_time=0) before the app starts.
using System;

namespace Quavilix.AndroidHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            for (var i = Array.IndexOf(args, "--setting"); i >= 0 && i + 1 < args.Length; i = Array.IndexOf(args, "--setting", i + 1))
            {
                Host.Set(args[i + 1]);
            }
            var serverIndex = Array.IndexOf(args, "--server");
            var host = Host.Start(serverIndex >= 0 && serverIndex + 1 < args.Length ? args[serverIndex + 1] : null);
            Console.WriteLine(host.Execute("show"));

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine(host.Execute(line));
                if (line.Trim() == "quit")
                {
                    break;
                }
            }
            host.Quit();
        }
    }
}
