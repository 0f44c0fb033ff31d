using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    /// <summary>
    /// The app's memory: TotalMemory is what the process holds, FreeMemory the part of it the
    /// managed heap is not using, and MaxMemory the device's memory (MemTotal of /proc/meminfo,
    /// or TotalMemory where that cannot be read).
    /// </summary>
    public class AndroidMemoryService : IMemoryService
    {
        public MemoryInfo GetInfo()
        {
            long total;
            using (var process = Process.GetCurrentProcess())
            {
                total = process.WorkingSet64;
            }

            return new MemoryInfo
            {
                TotalMemory = total,
                FreeMemory = Math.Max(0, total - GC.GetTotalMemory(false)),
                MaxMemory = Math.Max(total, DeviceMemory())
            };
        }

        private static long DeviceMemory()
        {
            try
            {
                // "MemTotal:        3882140 kB"
                var line = File.ReadLines("/proc/meminfo").FirstOrDefault(l => l.StartsWith("MemTotal:"));
                var kilobytes = line?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
                return kilobytes == null ? 0 : long.Parse(kilobytes) * 1024;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
