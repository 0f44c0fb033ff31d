/*
 * Declares a generic check over a checkable item and a helper, returning CanCheckResult.
 */
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.ViewModel.Interfaces;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface ICanCheckService
    {
        CanCheckResult CanCheck<T>(ICheckable checkable, T checkHelper);
    }
}
