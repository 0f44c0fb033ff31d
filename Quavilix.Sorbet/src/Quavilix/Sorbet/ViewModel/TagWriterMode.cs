/*
 * Tag writer modes for logon, checkpoint or erase, with NotSet as the default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum TagWriterMode
    {
        NotSet,
        Logon,
        Checkpoint,
        Erase
    }
}
