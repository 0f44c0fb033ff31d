/*
 * A single IsValid method that returns a bool and takes no arguments.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IValidator
    {
        bool IsValid();
    }
}
