/*
 * Extends the add commander with an ExecuteAdd overload that takes an AdditionType.
 */
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IAddWithTypeCommander : IAddCommander
    {
        void ExecuteAdd(AdditionType additionType);
    }
}
