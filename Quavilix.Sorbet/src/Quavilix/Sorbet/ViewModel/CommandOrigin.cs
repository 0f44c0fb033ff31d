/*
 * Marks whether a command came from a parent or a child, and is NotSet by default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum CommandOrigin
    {
        NotSet,
        Parent,
        Child
    }
}
