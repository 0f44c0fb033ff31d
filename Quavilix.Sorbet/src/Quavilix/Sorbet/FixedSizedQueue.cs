using System.Collections.Concurrent;

namespace Quavilix.Sorbet
{
    /// <summary>
    /// A queue meant to hold at most Limit items.
    /// </summary>
    public class FixedSizedQueue<T> : ConcurrentQueue<T>
    {
        public FixedSizedQueue(int limit)
        {
            Limit = limit;
        }

        public int Limit { get; }
    }
}
