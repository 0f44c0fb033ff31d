namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    /// <summary>
    /// Marks a screen whose refresh and back messages are taken by the latest instance registered.
    /// </summary>
    public interface ITransitoryHandler
    {
    }
}
