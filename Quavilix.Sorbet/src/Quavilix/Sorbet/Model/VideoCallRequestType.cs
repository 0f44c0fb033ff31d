/*
 * Enumerates video call request kinds; NotSet is zero and the default.
 */
namespace Quavilix.Sorbet.Model
{
    public enum VideoCallRequestType
    {
        NotSet = 0,
        SOS = 1
    }
}
