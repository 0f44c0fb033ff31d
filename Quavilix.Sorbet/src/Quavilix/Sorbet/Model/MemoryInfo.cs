/*
 * Memory counters in which used memory is derived as TotalMemory minus FreeMemory and reported as
 * a fraction of the total or of the maximum.
 */
namespace Quavilix.Sorbet.Model
{
    public class MemoryInfo
    {
        public long FreeMemory { get; set; }

        public long MaxMemory { get; set; }

        public long TotalMemory { get; set; }

        public long UsedMemory
        {
            get { return TotalMemory - FreeMemory; }
        }

        /// <summary>
        /// With total 200 and free 50, this gives 150 / 200 = 0.75. A zero divisor gives NaN or
        /// infinity rather than an exception.
        /// </summary>
        public double HeapUsage()
        {
            return ((double)UsedMemory) / TotalMemory;
        }

        public double Usage()
        {
            return ((double)UsedMemory) / MaxMemory;
        }
    }
}
