/*
 * Declares an analytics session lifecycle: create with a key, tag events, warnings and exceptions,
 * submit, track usage and close.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IAnalyticsService
    {
        void CreateSession(string appKey);

        void CloseSession();

        /// <summary>
        /// CallerMemberName fills eventName with the caller's member name when the argument is
        /// omitted; a call made from Login tags "Login".
        /// </summary>
        void TagEvent([CallerMemberName] string eventName = "", Dictionary<string, string> attributes = null);

        void TagWarning(System.Exception exception, [CallerMemberName] string eventName = "", Dictionary<string, string> attributes = null);

        void TagException(System.Exception exception, [CallerMemberName] string eventName = "", Dictionary<string, string> attributes = null);

        void Submit();

        void StartUsage();

        void StopUsage();
    }
}
