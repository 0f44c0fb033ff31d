/*
 * Gives typed access to application settings held by the model service, drawn from two sources.
 * Keyed settings come from the configuration group named General and are read-only. Each one is
 * looked up by key through GetConfigurationValue, parsed into the property's type, and given a
 * built-in default when the group or key is absent. Settings kept on the persisted Configuration
 * object are read and written directly: every setter changes that object and then calls Update on
 * the model service, and every getter returns a neutral value when no Configuration exists. The
 * General group and the tag-writer flag are cached after first use, and Reset clears both so the
 * next read queries the model service again.
 */
namespace Quavilix.Sorbet.Service
{
    using System;
    using System.Linq;
    using Interfaces;
    using Mango.Domain.Xml;
    using Quavilix.Sorbet.Model;

    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// Single source for configuration groups, features and the persisted Configuration; this
        /// class neither creates nor disposes it.
        /// </summary>
        private readonly IModelService _modelService;
        /// <summary>
        /// Name of the only configuration group that keyed lookups search; pairs in other groups
        /// are never read here.
        /// </summary>
        private const string GeneralKey = "General";
        /// <summary>
        /// Keys are compared with string equality, which is exact and case-sensitive, so a stored
        /// key must be spelled exactly like these constants.
        /// </summary>
        private const string FeatureIncidentsKey = "Feature.Incidents";
        private const string FeatureMissedCheckpointsWarningKey = "Feature.MissedCheckpointsWarning";
        private const string AllowedMinsPreCheckCallKey = "AllowedMinsPreCheckCall";
        private const string AllowedMinsPreCheckpointKey = "AllowedMinsPreCheckpoint";
        private const string AllowedMinsPreShiftEndKey = "AllowedMinsPreShiftEnd";
        private const string AllowedMinsPreShiftStartKey = "AllowedMinsPreShiftStart";
        private const string AllowedMinsPostCheckCallKey = "AllowedMinsPostCheckCall";
        private const string AllowedMinsPostCheckpointKey = "AllowedMinsPostCheckpoint";
        private const string AllowedMinsPostShiftEndKey = "AllowedMinsPostShiftEnd";
        private const string AllowedMinsPostShiftStartKey = "AllowedMinsPostShiftStart";
        private const string UploaderIntervalKey = "Uploader.Interval";
        private const string ConnectionTimeoutKey = "Connection.Timeout";
        private const string ForceTagInfoToBeReadKey = "Feature.ForceTagInfoToBeRead";
        private const string LogOffOnShiftEndKey = "Feature.LogOffOnShiftEnd";
        private const string LookupXmlIdKey = "Feature.LookupXmlId";
        private const string SmartTaskAdvancedKey = "Feature.SmartTaskAdvanced";
        private const string MySmartTaskKey = "Feature.MySmartTask";
        private const string AllowEstimoteServiceKey = "Feature.AllowEstimoteService";
        private const string PINNumberOfDigitsKey = "PINNumberOfDigits";
        private const string MySmartTaskCheckCallsKey = "Feature.MySmartTask.CheckCalls";
        private const string UploaderThresholdKey = "Uploader.Threshold";
        private const string StartAndEndShiftRemindersKey = "Feature.StartAndEndShiftReminders";
        private const string SnailTrailIntervalKey = "SnailTrail.Interval";
        private const string SmartFormDesignerKey = "Feature.SmartFormDesigner";
        private const string SmartFormDesignerUserTypeKey = "Feature.SmartFormDesignerUserType";

        public ConfigurationService(IModelService modelService)
        {
            _modelService = modelService;
        }

        /// <summary>
        /// Expression-bodied settings are not cached. Each read searches the cached group's pairs
        /// again and reparses the value, so changed pairs in that group show up on the next read.
        /// </summary>
        public string FeatureIncidents => GetConfigurationValue(FeatureIncidentsKey, string.Empty);
        public bool FeatureMissedCheckpointsWarning => GetConfigurationValue(FeatureMissedCheckpointsWarningKey, false);
        /// <summary>
        /// With no AllowedMinsPreCheckCall pair this returns the default 999; a pair whose value is
        /// "15" returns 15.
        /// </summary>
        public int AllowedMinsPreCheckCall => GetConfigurationValue(AllowedMinsPreCheckCallKey, 999);
        public int AllowedMinsPreCheckpoint => GetConfigurationValue(AllowedMinsPreCheckpointKey, 999);
        public int AllowedMinsPreShiftEnd => GetConfigurationValue(AllowedMinsPreShiftEndKey, 999);
        public int AllowedMinsPreShiftStart => GetConfigurationValue(AllowedMinsPreShiftStartKey, 999);
        public int AllowedMinsPostCheckCall => GetConfigurationValue(AllowedMinsPostCheckCallKey, 999);
        public int AllowedMinsPostCheckpoint => GetConfigurationValue(AllowedMinsPostCheckpointKey, 999);
        public int AllowedMinsPostShiftEnd => GetConfigurationValue(AllowedMinsPostShiftEndKey, 999);
        public int AllowedMinsPostShiftStart => GetConfigurationValue(AllowedMinsPostShiftStartKey, 999);
        public int UploaderInterval => GetConfigurationValue(UploaderIntervalKey, 999);
        public bool ForceTagInfoToBeRead => GetConfigurationValue(ForceTagInfoToBeReadKey, false);
        /// <summary>
        /// Unlike the other feature flags here, this one defaults to true, so it stays on unless
        /// the General group sets the key to false.
        /// </summary>
        public bool LogOffOnShiftEnd => GetConfigurationValue(LogOffOnShiftEndKey, true);
        /// <summary>
        /// Returns Guid.Empty when the key is missing; a present value must be in a format
        /// Guid.Parse accepts, or the read throws.
        /// </summary>
        public Guid LookupXmlId => GetConfigurationValue(LookupXmlIdKey, Guid.Empty);
        public bool SmartTaskAdvanced => GetConfigurationValue(SmartTaskAdvancedKey, false);
        public bool MySmartTask => GetConfigurationValue(MySmartTaskKey, false);
        public bool AllowEstimoteService => GetConfigurationValue(AllowEstimoteServiceKey, false);
        public int PINNumberOfDigits => GetConfigurationValue(PINNumberOfDigitsKey, 4);
        public bool MySmartTaskCheckCalls => GetConfigurationValue(MySmartTaskCheckCallsKey, false);
        /// <summary>
        /// Defaults to 0 rather than the 999 used by the interval above.
        /// </summary>
        public int UploaderThreshold => GetConfigurationValue(UploaderThresholdKey, 0);
        public bool StartAndEndShiftReminders => GetConfigurationValue(StartAndEndShiftRemindersKey, false);

        /// <summary>
        /// Finds the pair whose key matches in the General group and converts its string value to
        /// T, chosen by comparing typeof(T) against a fixed list. T is inferred from the default
        /// argument, so the literal passed in decides the conversion. For example, the default 4
        /// makes T int, and a stored "6" becomes 6.
        /// </summary>
        private T GetConfigurationValue<T>(string key, T defaultOutput)
        {
            // Boxing the default into an object lets each branch store a value of a different type
            // before the single cast back to T. That cast succeeds because each branch stores
            // exactly the type that T was just compared with.
            object result = defaultOutput;

            // The null-conditional gives null when no General group exists, which is then handled
            // like a missing key; with duplicate keys the first matching pair wins.
            var valuePair = GeneralConfigurationGroup?.Value.FirstOrDefault(vp => vp.Key == key);

            if (valuePair == null)
                return (T)result;

            // Only bool, int, double, long, string, DateTime and Guid are converted. For any other
            // T, a present key is ignored and the default comes back, which is why
            // SmartFormDesignerUserType asks for an int and casts afterwards.
            if (typeof(T) == typeof(bool))
            {
                // bool.Parse accepts true or false in any letter case, with surrounding
                // whitespace. Any other text, such as "1" or "yes", throws a FormatException that
                // reaches the property's caller.
                result = bool.Parse(valuePair.Value);
            }
            else if (typeof(T) == typeof(int))
            {
                // int.Parse throws FormatException for empty or non-numeric text and
                // OverflowException for values outside the int range; neither is caught here.
                result = int.Parse(valuePair.Value);
            }
            else if (typeof(T) == typeof(double))
            {
                // double.Parse and DateTime.Parse use the current culture, so a value such as
                // "1.5" can read differently on a device whose culture uses a comma as the decimal
                // separator.
                result = double.Parse(valuePair.Value);
            }
            else if (typeof(T) == typeof(long))
            {
                result = long.Parse(valuePair.Value);
            }
            else if (typeof(T) == typeof(string))
            {
                // Strings are returned as stored, so a present key with an empty value yields an
                // empty string rather than the default.
                result = valuePair.Value;
            }
            else if (typeof(T) == typeof(DateTime))
            {
                result = DateTime.Parse(valuePair.Value);
            }
            else if (typeof(T) == typeof(Guid))
            {
                result = Guid.Parse(valuePair.Value);
            }

            return (T)result;
        }

        /// <summary>
        /// Three-state cache: null means not yet computed, so a false result is remembered too and
        /// is only recomputed after Reset.
        /// </summary>
        private bool? _allowTagWriter;
        public bool AllowTagWriter
        {
            get
            {
                if (_allowTagWriter == null)
                {
                    var feature = _modelService.Features?.Feature;
                    // True only when a feature exists and its XmlId equals this fixed identifier
                    // exactly. The comparison is ordinal and case-sensitive, so the same
                    // identifier in lower case gives false. A missing Features or Feature also
                    // gives false, and that false is cached as well.
                    _allowTagWriter = feature != null && feature.XmlId == "DE5C22A1-C15C-46C9-8E4B-DEF07C171024";
                }

                return _allowTagWriter.Value;
            }
        }

        /// <summary>
        /// Cached General group; null means either not yet looked up or cleared by Reset.
        /// </summary>
        private ConfigurationGroup _generalConfigurationGroup;
        public ConfigurationGroup GeneralConfigurationGroup
        {
            get
            {
                // The ?? assignment only keeps a group that was found. When no group is named
                // General, the null result is not remembered, so each read searches
                // ConfigurationGroups again until one appears.
                return _generalConfigurationGroup ??
                       (_generalConfigurationGroup =
                           _modelService.ConfigurationGroups.FirstOrDefault(
                               configurationGroup => configurationGroup.Name == GeneralKey));
            }
            // Lets Reset clear the cache; assigning some other group makes every keyed lookup
            // search that group instead.
            set => _generalConfigurationGroup = value;
        }

        /// <summary>
        /// Call after the model service's data changes, so that keyed settings and AllowTagWriter
        /// are re-queried on next read. Properties backed by Configuration always read live and
        /// need no reset.
        /// </summary>
        public void Reset()
        {
            GeneralConfigurationGroup = null;
            _allowTagWriter = null;
        }

        public string SoapUrl
        {
            // Read live on every access; gives an empty string when no Configuration exists.
            get => _modelService.Configuration == null ? string.Empty : _modelService.Configuration.SoapUrl;
            set
            {
                // Without a Configuration the write is dropped silently. Otherwise the whole
                // object is passed to Update, a pattern every setter below repeats.
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.SoapUrl = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public Guid CheckedShiftItemXmlId
        {
            // Guid-valued getters give Guid.Empty when no Configuration exists, which callers
            // cannot tell apart from a stored empty identifier.
            get => _modelService.Configuration?.CheckedShiftItemXmlId ?? Guid.Empty;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.CheckedShiftItemXmlId = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public bool AllowSecondaryLogon
        {
            get => _modelService.Configuration != null && _modelService.Configuration.AllowSecondaryLogon;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.AllowSecondaryLogon = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public bool IsSecondaryLogon
        {
            get => _modelService.Configuration != null && _modelService.Configuration.IsSecondaryLogon;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.IsSecondaryLogon = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public string PrimaryLoginName
        {
            get
            {
                // This getter and the other string login getters below return an empty string
                // when Configuration is null, like the value getters.
                if (string.IsNullOrEmpty(_modelService.Configuration?.PrimaryLoginName))
                {
                    return string.Empty;
                }

                return _modelService.Configuration.PrimaryLoginName;
            }
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.PrimaryLoginName = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public string LastAccountKeyPrefix
        {
            get
            {
                if(string.IsNullOrEmpty(_modelService.Configuration?.LastAccountKeyPrefix))
                {
                    return string.Empty;
                }

                return _modelService.Configuration.LastAccountKeyPrefix;
            }
            set
            {
                if(_modelService.Configuration != null)
                {
                    _modelService.Configuration.LastAccountKeyPrefix = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public string LastAccountKey
        {
            get
            {
                if (string.IsNullOrEmpty(_modelService.Configuration?.LastAccountKey))
                {
                    return string.Empty;
                }

                return _modelService.Configuration.LastAccountKey;
            }
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.LastAccountKey = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        /// <summary>
        /// The 60000.0 default is a double literal, so T is double and the stored value goes
        /// through double.Parse; an integer literal here would select the int branch instead.
        /// </summary>
        public double ConnectionTimeout => GetConfigurationValue(ConnectionTimeoutKey, 60000.0);

        public NavigationMessageType NavigationMessageType
        {
            // Returns NotSet when no Configuration exists.
            get => _modelService.Configuration?.NavigationMessageType ??
                   Model.NavigationMessageType.NotSet;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.NavigationMessageType = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public Guid SmartDocsRosterXmlId
        {
            get => _modelService.Configuration?.SmartDocsRosterXmlId ?? Guid.Empty;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.SmartDocsRosterXmlId = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public bool RememberMe
        {
            get => _modelService.Configuration?.RememberMe ?? false;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.RememberMe = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public string LastUsername
        {
            get
            {
                if (string.IsNullOrEmpty(_modelService.Configuration?.LastUsername))
                {
                    return string.Empty;
                }

                return _modelService.Configuration.LastUsername;
            }
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.LastUsername = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public Guid SelectedRosterXmlId
        {
            get => _modelService.Configuration?.SelectedRosterXmlId ?? Guid.Empty;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.SelectedRosterXmlId = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public Guid LastRosterXmlId
        {
            get => _modelService.Configuration?.LastRosterXmlId ?? Guid.Empty;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.LastRosterXmlId = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public Guid CurrentRosterXmlId
        {
            get => _modelService.Configuration?.CurrentRosterXmlId ?? Guid.Empty;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.CurrentRosterXmlId = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        /// <summary>
        /// Each set persists at once and does not compare with the old value, so assigning the same
        /// flag again still costs an Update.
        /// </summary>
        public bool HomeChangePending
        {
            get => _modelService.Configuration != null && _modelService.Configuration.HomeChangePending;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.HomeChangePending = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public bool TaskListChangePending
        {
            get => _modelService.Configuration != null && _modelService.Configuration.TaskListChangePending;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.TaskListChangePending = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public bool RunSheetChangePending
        { 
            get => _modelService.Configuration != null && _modelService.Configuration.RunSheetChangePending;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.RunSheetChangePending = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public bool DateTimeSyncIssueDetected
        {
            get => _modelService.Configuration != null && _modelService.Configuration.DateTimeSyncIssueDetected;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.DateTimeSyncIssueDetected = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public bool MockGeoLocationProviderIssueDetected
        {
            get => _modelService.Configuration != null && _modelService.Configuration.MockGeoLocationProviderIssueDetected;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.MockGeoLocationProviderIssueDetected = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        /// <summary>
        /// Defaults to 0 when the General group has no SnailTrail.Interval pair.
        /// </summary>
        public int SnailTrailInterval => GetConfigurationValue(SnailTrailIntervalKey, 0);

        public bool SmartFormDesigner => GetConfigurationValue(SmartFormDesignerKey, false);
        /// <summary>
        /// The int default 0 selects the int branch, and the parsed number is then cast to the
        /// enum. A C# enum cast accepts any int, so a stored "7" yields value 7 whether or not a
        /// member has it.
        /// </summary>
        public SmartFormDesignerUserType SmartFormDesignerUserType => (SmartFormDesignerUserType)GetConfigurationValue(SmartFormDesignerUserTypeKey, 0);

        public bool TimeZoneSyncIssueDetected
        {
            get => _modelService.Configuration != null && _modelService.Configuration.TimeZoneSyncIssueDetected;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.TimeZoneSyncIssueDetected = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        public bool AllowFacialLogon
        {
            get => _modelService.Configuration != null && _modelService.Configuration.AllowFacialLogon;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.AllowFacialLogon = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }

        /// <summary>
        /// Like the other issue flags, reads false without a Configuration, and a set made before
        /// one exists is lost.
        /// </summary>
        public bool DarkThemeIssueDetected
        {
            get => _modelService.Configuration != null && _modelService.Configuration.DarkThemeIssueDetected;
            set
            {
                if (_modelService.Configuration != null)
                {
                    _modelService.Configuration.DarkThemeIssueDetected = value;
                    _modelService.Update(_modelService.Configuration);
                }
            }
        }
    }
}
