/*
 * SQLite row holding an API key, session id and user token as plain strings.
 */
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class VideoCallConfig
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string ApiKey { get; set; }
        public string SessionId { get; set; }
        public string UserToken { get; set; }
    }
}
