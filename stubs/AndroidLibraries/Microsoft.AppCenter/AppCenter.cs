// Stands in for Microsoft.AppCenter: AppCenter.Start. App Center starts the given services (with
// an app secret) for its cloud service; there is none here, so nothing starts and nothing is sent.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}
