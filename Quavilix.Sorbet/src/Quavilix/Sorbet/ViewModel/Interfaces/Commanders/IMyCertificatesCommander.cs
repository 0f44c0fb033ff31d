/*
 * Exposes the MyCertificates action to bindings as an ICommand, together with an availability
 * flag, a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IMyCertificatesCommander
    {
        ICommand PerformMyCertificates { get; }
        bool CanExecuteMyCertificates { get; }
        void ExecuteMyCertificates();
        string MyCertificatesCommandText { get; }
        string MyCertificatesCommandImage { get; }
    }
}
