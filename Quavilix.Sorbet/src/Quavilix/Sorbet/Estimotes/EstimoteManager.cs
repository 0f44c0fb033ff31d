namespace Quavilix.Sorbet.Estimotes
{
    /// <summary>
    /// Defines an Estimote manager. 
    /// </summary>
    public static class EstimoteManager
    {
        /// <summary>
        /// This is null until some code assigns an implementation.
        /// </summary>
        public static IBeaconManager Instance { get; set; }
    }
}
