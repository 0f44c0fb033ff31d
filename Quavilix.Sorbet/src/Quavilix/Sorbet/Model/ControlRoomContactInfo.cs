/*
 * SQLite row holding the control room phone number. The email list is marked [Ignore], so it is
 * not a column and is not saved with the row.
 */
using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    public class ControlRoomContactInfo
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string ControlRoomTelephoneNumber { get; set; }

        [Ignore]
        public List<string> ControlRoomEmailAddresses { get; set; }
    }
}
