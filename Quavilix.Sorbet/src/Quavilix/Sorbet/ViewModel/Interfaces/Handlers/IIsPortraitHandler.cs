/*
 * One bool property, settable by callers, recording whether the view is portrait.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IIsPortraitHandler
    {
        bool IsPortrait { get; set; }
    }
}
