/*
 * Plain data holder for a tile: its text, type, font size, chart index and end time, plus separate
 * PreText and PostText strings.
 */
using System;

namespace Quavilix.Sorbet.View.Controls
{
    public class MetroTileValue
    {
		public string Text { get; set; }
		public MetroTileValueType Type { get; set; }
        public double FontSize { get; set; }
		public int ChartIndex { get; set; }
		public DateTime EndDateTime { get; set; }

        public string PreText { get; set; }
        public string PostText { get; set; }
    }
}
