/*
 * Declares one operation that dismisses the keyboard.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IKeyboardService
    {
        void DismissKeyboard();
    }
}
