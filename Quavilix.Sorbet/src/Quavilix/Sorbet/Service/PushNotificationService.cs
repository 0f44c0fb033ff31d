/*
 * Deserializes a push notification from JSON with Json.NET, and returns null instead of throwing
 * when the text cannot be deserialized.
 */
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service.Interfaces;
using System;

namespace Quavilix.Sorbet.Service
{
    public class PushNotificationService : IPushNotificationService
    {
        public PushNotification CreateFromJson(string json)
        {
            PushNotification result = null;

            try
            {
                result = JsonConvert.DeserializeObject<PushNotification>(json);
            }
            catch (Exception e)
            {
                e.Tag();
            }

            return result;

        }
    }
}
