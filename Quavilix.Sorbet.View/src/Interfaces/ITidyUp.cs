namespace Quavilix.Sorbet.View.Interfaces
{
    /// <summary>
    /// A page that releases its content, binding context and handlers when NavigationManager drops
    /// it from the navigation stack.
    /// </summary>
    public interface ITidyUp
    {
        void TidyUp();
    }
}
