/*
 * Declares creating a contact from a name and number, and checking by name whether one exists.
 */
namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IContactCreationService
    {
        void CreateContact(string name, string number);
        bool ContactExists(string name);
    }
}
