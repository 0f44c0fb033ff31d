namespace Quavilix.Sorbet.ViewModel
{
    /// <summary>
    /// Outcome of posting one kind of roster request in RostersViewModel. AllowDownload is false
    /// when the request already led on to tasking, so the rosters must not be downloaded again.
    /// </summary>
    internal class RequestResult
    {
        public bool AllowDownload { get; set; }
    }
}
