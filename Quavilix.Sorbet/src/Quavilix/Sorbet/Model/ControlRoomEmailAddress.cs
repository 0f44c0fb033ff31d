/*
 * SQLite row holding one control room email address under an auto-increment key.
 */
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class ControlRoomEmailAddress
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string EmailAddress { get; set; }
    }
}
