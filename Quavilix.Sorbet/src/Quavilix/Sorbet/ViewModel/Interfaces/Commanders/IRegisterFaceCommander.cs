/*
 * Exposes the RegisterFace action to bindings as an ICommand, together with an availability flag,
 * a parameterless run method, and label text and image strings.
 */
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel.Interfaces.Commanders
{
    public interface IRegisterFaceCommander
    {
        ICommand PerformRegisterFace { get; }
        bool CanExecuteRegisterFace { get; }
        void ExecuteRegisterFace();
        string RegisterFaceCommandText { get; }
        string RegisterFaceCommandImage { get; }
    }
}
