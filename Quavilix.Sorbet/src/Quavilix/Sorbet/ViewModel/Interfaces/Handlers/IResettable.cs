/*
 * One parameterless void method, Reset, taking no arguments and returning nothing.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IResettable
    {
        void Reset();
    }
}
