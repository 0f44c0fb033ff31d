/*
 * A settable selection flag together with a ProcessSelection method that takes no arguments.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface ISelectable
    {
        bool IsSelected
        {
            get;
            set;
        }

        void ProcessSelection();
    }
}
