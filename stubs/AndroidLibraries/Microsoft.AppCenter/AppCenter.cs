// Stands in for Microsoft.AppCenter: AppCenter.Start. Nothing is sent anywhere; Analytics and
// Crashes record what they are given once started.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly HashSet<Type> StartedServices = new HashSet<Type>();

        /// <summary>
        /// True once Start was called with an app secret.
        /// </summary>
        public static bool Configured { get; private set; }

        /// <summary>
        /// Starts the given services (typeof(Analytics), typeof(Crashes)). Without an app secret
        /// nothing starts; a service started twice stays started once.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            if (string.IsNullOrWhiteSpace(appSecret))
                return;

            lock (StartedServices)
            {
                Configured = true;
                foreach (var service in services ?? new Type[0])
                    StartedServices.Add(service);
            }
        }

        internal static bool IsStarted(Type service)
        {
            lock (StartedServices)
            {
                return StartedServices.Contains(service);
            }
        }

        internal static IDictionary<string, string> Copy(IDictionary<string, string> properties)
        {
            return properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
        }
    }
}
