namespace Quavilix.Sorbet.Service.Interfaces
{
    /// <summary>
    /// Values looked up from the configured value pair list.
    /// </summary>
    public interface ILookupService
    {
        void Reset();
    }
}
