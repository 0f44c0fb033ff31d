/*
 * Enumerates video call outcomes with explicit values; NotSet is zero and the default.
 */
namespace Quavilix.Sorbet.Service
{
    public enum VideoCallResult
    {
        NotSet = 0,
        Failure = 1,
        Success = 2,
        NumberNotPresent = 3,
    }
}
