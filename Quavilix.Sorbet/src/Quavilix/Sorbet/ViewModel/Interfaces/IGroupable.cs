/*
 * Exposes a settable Grouped flag plus a read-only background colour and enabled state.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface IGroupable
    {
        bool Grouped { get; set; }
        string BackgroundColour { get; }
        bool IsEnabled { get; }
    }
}
