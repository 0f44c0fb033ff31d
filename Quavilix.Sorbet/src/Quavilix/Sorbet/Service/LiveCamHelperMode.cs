/*
 * Enumerates helper modes, with NotSet as the zero default.
 */
namespace Quavilix.Sorbet.Service
{
    public enum LiveCamHelperMode
    {
        NotSet = 0,
        Logon = 1,
        Register = 2
    }
}
