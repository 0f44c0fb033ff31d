/*
 * A coordinate with its reading time and whether the reading had a fix.
 */
using System;

namespace Quavilix.Sorbet.Model
{
    public class Gps
    {
        public Coordinate Coordinate { get; set; }

        public DateTime Time { get; set; }

        public bool IsFixed { get; set; }
    }
}
