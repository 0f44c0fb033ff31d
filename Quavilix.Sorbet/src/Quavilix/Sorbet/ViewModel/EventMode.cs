/*
 * Event timing modes such as Pre, Post and PostSave, with NotSet as the default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum EventMode
    {
        NotSet,
        Pre,
        Post,
        PostSave,
        PreTaskList
    }
}
