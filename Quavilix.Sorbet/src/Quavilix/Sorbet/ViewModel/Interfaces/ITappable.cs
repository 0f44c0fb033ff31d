/*
 * Handles a tap through one parameterless call.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces
{
    public interface ITappable
    {
        void OnTap();
    }
}
