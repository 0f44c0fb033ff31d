/*
 * Derives from MVVM Light's ViewModelBase without adding any members.
 */
#region
using GalaSoft.MvvmLight;
#endregion

namespace Quavilix.Sorbet.ViewModel
{
  public class BasicViewModelBase : ViewModelBase
  {}
}
