/*
 * Reports events and exceptions to App Center Analytics and Crashes, with each reporting call
 * wrapped so SDK failures are swallowed rather than reaching the caller. The session and usage
 * hooks are empty.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class AppCenterAnalyticsService : IAnalyticsService
    {
        public AppCenterAnalyticsService()
        {
        }

        public void CloseSession()
        {
        }

        /// <summary>
        /// Starts App Center with the given key and both the Analytics and Crashes services. A
        /// failure leaves reporting unstarted without any notice to the caller.
        /// </summary>
        public void CreateSession(string appKey)
        {
            try
            {
                Microsoft.AppCenter.AppCenter.Start(appKey,
                      typeof(Microsoft.AppCenter.Analytics.Analytics),
                      typeof(Microsoft.AppCenter.Crashes.Crashes));
            }
            catch (System.Exception)
            {
                //swallow
            }
        }

        /// <summary>
        /// CallerMemberName fills eventName with the calling member's name when it is omitted. A
        /// null attributes map selects the TrackEvent overload without properties.
        /// </summary>
        public void TagEvent([CallerMemberName] string eventName = "", Dictionary<string, string> attributes = null)
        {
            try
            {
                if (attributes != null)
                {
                    Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, attributes);
                }
                else
                {
                    Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName);
                }
            }
            catch (System.Exception)
            {
                //swallow
            }
        }

        public void TagException(System.Exception exception, [CallerMemberName] string eventName = "", Dictionary<string, string> attributes = null)
        {
            try
            {
                // A new dictionary is created when none is passed; a supplied one is modified in
                // place.
                if (attributes == null)
                {
                    attributes = new Dictionary<string, string>();
                }
                    
                // Add throws if the map already holds this key, and the catch then drops the
                // report.
                attributes.Add("ExceptionIdentifier", eventName);

                Microsoft.AppCenter.Crashes.Crashes.TrackError(exception, attributes);
            }
            catch (System.Exception)
            {
                
                //swallow
            }
        }

        /// <summary>
        /// Works like TagException but has no CallerMemberName, so an omitted eventName stays
        /// empty. It is sent through the same TrackError path.
        /// </summary>
        public void TagWarning(System.Exception exception, string eventName = "", Dictionary<string, string> attributes = null)
        {
            try
            {
                if (attributes == null)
                {
                    attributes = new Dictionary<string, string>();
                }

                attributes.Add("ExceptionIdentifier", eventName);

                Microsoft.AppCenter.Crashes.Crashes.TrackError(exception, attributes);
            }
            catch (System.Exception)
            {   
                //swallow
            }
        }

        /// <summary>
        /// Submit, StartUsage and StopUsage, like CloseSession, do nothing.
        /// </summary>
        public void Submit()
        {
        }

        public void StartUsage()
        {
        }

        public void StopUsage()
        {
        }
    }
}
