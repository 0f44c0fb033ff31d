/*
 * Declares the application's configuration. It combines read-only feature switches, minute limits,
 * intervals and thresholds with settable session state such as logon details, roster ids,
 * pending-change flags and detected device issues. Reset is its only method.
 */
using Quavilix.Sorbet.Model;
using System;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IConfigurationService
    {
        string FeatureIncidents { get; }
        bool FeatureMissedCheckpointsWarning { get; }
        /// <summary>
        /// Pre and Post limits come in pairs for check calls, checkpoints, shift end and shift
        /// start, and each is an int count of minutes.
        /// </summary>
        int AllowedMinsPreCheckCall { get; }
        int AllowedMinsPreCheckpoint { get; }
        int AllowedMinsPreShiftEnd { get; }
        int AllowedMinsPreShiftStart { get; }
        int AllowedMinsPostCheckCall { get; }
        int AllowedMinsPostCheckpoint { get; }
        int AllowedMinsPostShiftEnd { get; }
        int AllowedMinsPostShiftStart { get; }
        int UploaderInterval { get; }
        bool AllowTagWriter { get; }
        bool ForceTagInfoToBeRead { get; }
        bool LogOffOnShiftEnd { get; }
        Guid LookupXmlId { get; }
        bool SmartTaskAdvanced { get; }
        bool MySmartTask { get; }
        bool AllowEstimoteService { get; }
        /// <summary>
        /// SoapUrl is settable, unlike the feature values above it.
        /// </summary>
        string SoapUrl { get; set; }
        void Reset();

        /// <summary>
        /// From here most members are settable session state, mixed with a few read-only settings
        /// such as ConnectionTimeout and PINNumberOfDigits.
        /// </summary>
        Guid CheckedShiftItemXmlId { get; set; }

        bool AllowSecondaryLogon { get; set; }

        bool IsSecondaryLogon { get; set; }
        string PrimaryLoginName { get; set; }

        string LastAccountKeyPrefix { get; set; }
        string LastAccountKey { get; set; }

        /// <summary>
        /// ConnectionTimeout is a double, unlike the int minute and interval values.
        /// </summary>
        double ConnectionTimeout { get; }

        NavigationMessageType NavigationMessageType { get; set; }

        Guid SmartDocsRosterXmlId { get; set; }

        bool RememberMe { get; set; }

        string LastUsername { get; set; }

        /// <summary>
        /// Selected, last and current roster ids are three separate properties, so each is read and
        /// written on its own.
        /// </summary>
        Guid SelectedRosterXmlId { get; set; }

        Guid LastRosterXmlId { get; set; }

        Guid CurrentRosterXmlId { get; set; }

        /// <summary>
        /// The pending-change flags for home, task list and, further down, run sheet are settable,
        /// so they can be both raised and cleared.
        /// </summary>
        bool HomeChangePending { get; set; }

        bool TaskListChangePending { get; set; }

        int PINNumberOfDigits { get; }

        bool MySmartTaskCheckCalls { get; }

        int UploaderThreshold { get; }

        bool StartAndEndShiftReminders { get; }

        bool RunSheetChangePending { get; set; }

        /// <summary>
        /// The issue flags for date-time sync, mock location, time zone and dark theme are all
        /// settable booleans.
        /// </summary>
        bool DateTimeSyncIssueDetected { get; set; }

        bool MockGeoLocationProviderIssueDetected { get; set; }

        int SnailTrailInterval { get; }

        bool SmartFormDesigner { get; }

        bool TimeZoneSyncIssueDetected { get; set; }

        bool AllowFacialLogon { get; set; }

        bool DarkThemeIssueDetected { get; set; }

        SmartFormDesignerUserType SmartFormDesignerUserType { get; }
    }
}
