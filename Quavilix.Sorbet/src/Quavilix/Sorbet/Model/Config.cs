/*
 * SQLite row of app settings under an auto-increment key: the current API version, feature
 * switches, face API values and GPS mode.
 */
using System.Collections.Generic;
using Mango.Domain.Xml;
using SQLite.Net.Attributes;
using Quavilix.Sorbet.MangoModel;

namespace Quavilix.Sorbet.Model
{
    public class Config
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string CurrentApiVersion { get; set; }

        /// <summary>
        /// Members marked [Ignore] are not columns, so TermsSummaryInfo, ControlRoomContactInfo and
        /// SkippedReasons are not saved or loaded with this row.
        /// </summary>
        [Ignore]
        public TermsSummaryInfo TermsSummaryInfo { get; set; }

        [Ignore]
        public ControlRoomContactInfo ControlRoomContactInfo { get; set; }

        public bool AllowRosterStateChangePostConfirmation { get; set; }
        /// <summary>
        /// The only flag here that starts as true; every other bool starts false until it is set.
        /// </summary>
        public bool AllowHolidayChanges { get; set; } = true;
        public bool AllowSiteIdentificationNumberPrompt { get; set; }
        public bool AllowRosterStateChangeViaButton { get; set; }
        public bool AllowRosterStateChangeViaCheckPoint { get; set; }
        public bool AllowRosterStateChangeAcceptOnly { get; set; }
        public bool AllowRunSheet { get; set; }
        public bool AllowEmployeePaySummary { get; set; }

        [Ignore]
        public List<ValuePair> SkippedReasons { get; set; }

        public string FaceApiKey { get; set; }
        public string FaceApiEndpoint { get; set; }

        public bool AllowSOS { get; set; }
        public bool AllowSmartForms { get; set; }
        public GpsMode GpsMode { get; set; }
        public bool AllowMessages { get; set; }
    }
}
