/*
 * Exposes the ResetAccelerometerService action as an ICommand with an availability flag and a
 * parameterless run method, and no text or image.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IResetAccelerometerServiceCommander
    {
        ICommand PerformResetAccelerometerService { get; }
        bool CanExecuteResetAccelerometerService { get; }
        void ExecuteResetAccelerometerService();
    }
}
