/*
 * Two parameterless methods, one setting portrait and the other reverse portrait orientation.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IOrientationSetter
    {
        void SetPortrait();

        void SetReversePortrait();
    }
}
