/*
 * Sends either an ActionMessageType or a Model.NavigationMessageType, each through its own void
 * method.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IMessageSender
    {
        void SendActionMessage(ActionMessageType actionMessageType);

        void SendNavigationMessage(Model.NavigationMessageType navigationMessageType);
    }
}
