namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Body of POST /api/rosterdata: either a site identification number typed in, or the code of
    /// a scanned checkpoint that matched no roster, with the position at that moment.
    /// </summary>
    public class RosterData
    {
        public string SiteIdentificationNumber { get; set; }

        public string CheckPointCode { get; set; }

        public Gps Gps { get; set; }
    }
}
