using System;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.Model
{
    /// <summary>
    /// Local SQLite record of logon and navigation state.
    /// </summary>
    public class Configuration
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string SoapUrl { get; set; }

        /// <summary>
        /// Guid members read Guid.Empty until they are assigned.
        /// </summary>
        public Guid CheckedShiftItemXmlId { get; set; }

        public bool AllowSecondaryLogon { get; set; }

        public bool IsSecondaryLogon { get; set; }

        /// <summary>
        /// The login used in the initial logon against a particular soap url.
        /// </summary>
        public string PrimaryLoginName { get; set; }

        /// <summary>
        /// Kept alongside LastAccountKey, in the same way Logon pairs AccountKeyPrefix with
        /// AccountKey.
        /// </summary>
        public string LastAccountKeyPrefix { get; set; }

        /// <summary>
        /// The account key of the last secondary logon carried out against a particular soap url.
        /// </summary>
        public string LastAccountKey { get; set; }

        /// <summary>
        /// The navigation message type for navigation back to the roster (shift plan) page.
        /// Needed to allow us to behave differently for standard view and DOL view.
        /// </summary>
        public NavigationMessageType NavigationMessageType { get; set; }

        /// <summary>
        /// These roster ids default to Guid.Empty, which means nothing is selected.
        /// </summary>
        public Guid SmartDocsRosterXmlId { get; set; }

        public bool RememberMe { get; set; }

        public string LastUsername { get; set; }

        public Guid SelectedRosterXmlId { get; set; }

        public Guid LastRosterXmlId { get; set; }

        public Guid CurrentRosterXmlId { get; set; }

        /// <summary>
        /// The *ChangePending flags mark a page whose data changed, so it can be refreshed when
        /// next shown.
        /// </summary>
        public bool HomeChangePending { get; set; }


        /// <summary>
        /// Fix for periodically lost task summary (and missing complete status bug).
        /// </summary>
        public bool TaskListChangePending { get; set; }

        public bool RunSheetChangePending { get; set; }

        /// <summary>
        /// Detect when the device's data/time is not synched i.e. automatic synch set to off on device, conflict with
        /// server time...
        ///
        /// Android specific.
        /// </summary>
        public bool DateTimeSyncIssueDetected { get; set; }

        /// <summary>
        /// Detect when the android peculiarity to do with mock location provider being turned on.
        /// </summary>
        public bool MockGeoLocationProviderIssueDetected { get; set; }

        /// <summary>
        /// Detect when the device's time zone is not synched i.e. automatic synch set to off on device.
        /// </summary>
        public bool TimeZoneSyncIssueDetected { get; set; }

        /// <summary>
        /// Gates the face photo logon that uses LogonImage.
        /// </summary>
        public bool AllowFacialLogon { get; set; }

        /// <summary>
        /// Detect when the app does not reflect the current dark theme...
        ///
        /// Android specific.
        /// </summary>
        public bool DarkThemeIssueDetected { get; set; }
    }
}
