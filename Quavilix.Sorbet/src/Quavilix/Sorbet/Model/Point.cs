namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// A point of a signature stroke.
    /// </summary>
    public class Point
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}
