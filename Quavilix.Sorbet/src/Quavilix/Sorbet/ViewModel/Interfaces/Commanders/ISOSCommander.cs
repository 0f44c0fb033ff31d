/*
 * Bundles an SOS ICommand with its bool gate, a parameterless execute method, and text and image
 * strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface ISOSCommander
    {
        ICommand PerformSOS { get; }

        bool CanExecuteSOS { get; }

        void ExecuteSOS();

        string SOSCommandText { get; }

        string SOSCommandImage { get; }
    }
}
