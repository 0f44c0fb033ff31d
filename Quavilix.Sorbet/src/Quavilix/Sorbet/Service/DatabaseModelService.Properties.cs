/*
 * Persists and loads the service's model data through _databaseService, mostly as properties whose
 * getters read database tables and whose setters write them back. Configuration, Roster,
 * WorkloadOptions, SmartDocs, ListOfRosters and Config keep a cached copy in a backing field: the
 * getter fills the field on first use, and the setter replaces the stored rows and then the field.
 * Composite objects are stored as separate tables linked by id fields, and the getters rebuild
 * them by filtering on those ids. The list properties with no backing field, such as
 * ShiftDataItems, DOLEntries and ShiftItemReminders, read the table again on every access. The
 * logon helpers count or remove Logon rows, and each one returns false or empty instead of
 * throwing when the database call fails.
 */
using Mango.Domain.Xml;
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Quavilix.Sorbet.Service
{
    public partial class DatabaseModelService:IModelService, IResettable, IAsyncResettable
    {
        #region Properties

        public TagWriterCheckpoint LastTagWriterCheckpoint
        {
            get
            {
                // Returns the checkpoint whose Username equals the current Logon's, or null when
                // none matches.
                return TagWriterCheckpoints.FirstOrDefault(tagwritercheckpoint => tagwritercheckpoint.Username == Logon.Username);
            }
        }

        public void Process(ShiftItemReminder shiftItemReminder)
        {
            _databaseService.InsertIntoTable(shiftItemReminder);
        }

        List<ShiftItemReminder> GetShiftItemReminders()
        {
            // A new list is built on every call, so callers get a snapshot that later inserts do
            // not change.
            return _databaseService.GetTable<ShiftItemReminder>().ToList();
        }

        public List<ShiftItemReminder> ShiftItemReminders
        {

            get
            {
                return GetShiftItemReminders();
            }
        }

        public Configuration Configuration
        {
            get
            {
                // The row is read only once; after that the cached field is returned until the
                // setter replaces it.
                if (_configuration == null)
                {
                    _configuration = _databaseService.GetTable<Configuration>().FirstOrDefault();
                    // An empty table gets a default Configuration, which is inserted so that later
                    // reads return the same row.
                    if (_configuration == null)
                    {
                        _configuration = new Configuration();
                        _databaseService.InsertIntoTable(_configuration);
                    }
                }
                return _configuration;
            }
            set
            {
                // Writing a non-null value replaces every stored Configuration row with this one.
                // Writing null only clears the cache, so the next get reloads whatever row is
                // still stored.
                if(value!=null)
                {
                    _databaseService.DeleteAllFromTable<Configuration>();
                    _databaseService.InsertIntoTable(value);
                }
                _configuration = value;
            }
        }

        public List<TaskType> VisibleTaskTypes
        {
            get { return TaskTypes.Where(TaskTypeVisible).ToList(); }
        }

        static bool TaskTypeVisible(TaskType taskType)
        {
            // A task type is listed only if it is flagged visible and did not come from a template
            // or a run sheet.
            return taskType.Visible
                && taskType.Origin != OriginType.Template
                && taskType.Origin != OriginType.RunSheet;
        }

        public Roster Roster
        {
            get
            {
                if (_roster == null)
                {
                    _roster = _databaseService.GetTable<Roster>().FirstOrDefault();
                    if (_roster == null)
                    {
                        _roster = new Roster();
                        _databaseService.InsertIntoTable(_roster);
                    }
                }
                // The cached roster is written back to the database on every read, including reads
                // served from the cache.
                _databaseService.Update(_roster);
                return _roster;
            }
            set
            {
                if(value!=null)
                {
                    _databaseService.DeleteAllFromTable<Roster>();
                    _databaseService.InsertIntoTable(value);
                }
                _roster = value;
            }
        }

        public Logon GetLogon(int logonId)
        {
            // Returns null when no logon has the given id.
            return _databaseService.GetTable<Logon>().FirstOrDefault(logon => logon.Id == logonId);
        }

        public List<ShiftDataItem> ShiftDataItems
        {
            get { return _databaseService.GetTable<ShiftDataItem>().ToList(); }
        }

        public ShiftDataItem GetShiftDataItem(int logonId)
        {
            // The lookup is by the LogonId foreign key, not by the item's own id, and returns the
            // first match or null.
            return _databaseService.GetTable<ShiftDataItem>().FirstOrDefault(item => item.LogonId == logonId);
        }

        /// <summary>
        /// Clears the specified logon's completion data.
        /// If no logon is provided, clears everyone's completion data
        /// </summary>
        /// <param name="logon">Logon.</param>
        public void ClearShiftDataItem(Logon logon = null)
        {
            // With a logon, only that logon and its shift data are removed. Without one, every
            // Logon row is removed together with its shift data.
            if (logon != null)
            {
                RemoveShiftDataItemAndLogon(logon);
            }
            else
            {
                _databaseService.GetTable<Logon>().ForEach(RemoveShiftDataItemAndLogon);
            }
        }

        void RemoveShiftDataItemAndLogon(Logon logon)
        {
            // Shift data is looked up by logon.Id, so it is removed before the logon row itself.
            RemoveShiftDataItem(logon);
            RemoveLogon(logon);
        }

        void RemoveLogon(Logon logon)
        {
            _databaseService.DeleteFromTable<Logon>(logon);
            // Clears the cached current logon so that it is not served after its row is gone.
            _logon = null;
        }

        void RemoveShiftDataItem(Logon logon)
        {
                // Only the first ShiftDataItem with this LogonId is deleted.
                var shiftDataItem = _databaseService.GetTable<ShiftDataItem>().FirstOrDefault(item => item.LogonId == logon.Id);  
                if(shiftDataItem!=null)
                {
                    _databaseService.DeleteFromTable(shiftDataItem);
                }
        }

        public bool AtLeastOneLogonExists()
        {
            try
            {
                // A logon counts only if AccountKey, Username and Password are all non-empty. If
                // the query throws, the result is false.
                return _databaseService.GetTable<Logon>().Count(l => !string.IsNullOrEmpty(l.AccountKey) && !string.IsNullOrEmpty(l.Username) && !string.IsNullOrEmpty(l.Password)) > 0;
            }
            catch (Exception ex)
            {
                ex.Tag();
                return false;
            }
        }

        public bool AtLeastTwoLogonsExist(List<Logon> logons = null)
        {
            try
            {
                if (logons == null)
                {
                    logons = _databaseService.GetTable<Logon>();
                }
                // Uses the caller's list when one is given and reads the table otherwise. Example:
                // three rows, one with an empty password, give a count of 2, so this returns true
                // and OnlyOneLogonExists returns false.
                return logons.Count(l => !string.IsNullOrEmpty(l.AccountKey) && !string.IsNullOrEmpty(l.Username) && !string.IsNullOrEmpty(l.Password)) > 1;
            }
            catch (Exception ex)
            {
                ex.Tag();
                return false;
            }
        }

        public bool OnlyOneLogonExists()
        {
            try
            {
                // Uses the same completeness rule as the other counters but needs exactly one
                // match, so zero logons and two logons both give false.
                return _databaseService.GetTable<Logon>().Count(l => !string.IsNullOrEmpty(l.AccountKey) && !string.IsNullOrEmpty(l.Username) && !string.IsNullOrEmpty(l.Password)) == 1;
            }
            catch (Exception ex)
            {
                ex.Tag();
                return false;
            }
        }

        public bool AtLeastOneCurrentLogonExists()
        {
            try
            {
                // Same completeness rule as the other counters, and the logon must also have
                // Current set to true.
                return _databaseService.GetTable<Logon>().Count(l => !string.IsNullOrEmpty(l.AccountKey) && !string.IsNullOrEmpty(l.Username) && !string.IsNullOrEmpty(l.Password) && l.Current == true) > 0;
            }
            catch (Exception ex)
            {
                ex.Tag();
                return false;
            }
        }

        public bool LogonExists(Logon logon)
        {
            try
            {
                // All four fields are compared case-insensitively by upper-casing both sides. Any
                // exception, such as one raised by a null field on either side, gives false.
                return _databaseService.GetTable<Logon>().Count(l =>
                                                                l.AccountKey.ToUpper() == logon.AccountKey.ToUpper() &&
                l.Username.ToUpper() == logon.Username.ToUpper() &&
                l.Password.ToUpper() == logon.Password.ToUpper() &&
                                                                l.AccountKeyPrefix.ToUpper() == logon.AccountKeyPrefix.ToUpper()
                                                               ) > 0;
            }
            catch (Exception ex)
            {
                ex.Tag();
                return false;
            }
        }

        public string GetAccountKey()
        {
            try
            {
                var logon = _databaseService.GetTable<Logon>().FirstOrDefault();
                // The key is the first logon's prefix followed by its AccountKey. Example: prefix
                // "AB" and key "123" give "AB123". The result is an empty string when there are no
                // logons or the read fails.
                return logon != null ? $"{logon.AccountKeyPrefix}{logon.AccountKey}" : string.Empty;
            }
            catch (Exception ex)
            {
                ex.Tag();
                return string.Empty;
            }
        }

        public TaskingWorkloadOptions WorkloadOptions
        {
            get
            {
                if (_workloadOptions == null)
                {
                    _workloadOptions = _databaseService.GetTable<TaskingWorkloadOptions>().FirstOrDefault();
                    // When no options row exists, the getter returns null without inserting
                    // anything, and it will query again on the next access.
                    if (_workloadOptions != null)
                    {
                        // Child options are linked to their parent only through
                        // TaskingWorkloadOptionsId, so only options carrying the parent's Id are
                        // attached.
                        _workloadOptions.Options = _databaseService.GetTable<TaskingWorkloadOption>().Where(option => option.TaskingWorkloadOptionsId == _workloadOptions.Id).ToList();
                    }
                }
                return _workloadOptions;
            }
            set
            {
                if (value != null)
                {
                    // Both tables are cleared, then the parent is inserted before its options.
                    // Each option is stamped with value.Id so that the getter's filter finds it
                    // again.
                    _databaseService.DeleteAllFromTable<TaskingWorkloadOptions>();
                    _databaseService.DeleteAllFromTable<TaskingWorkloadOption>();
                    _databaseService.InsertIntoTable(value);
                    foreach(TaskingWorkloadOption option in value.Options)
                    {
                        option.TaskingWorkloadOptionsId = value.Id;
                        _databaseService.InsertIntoTable(option);
                    }
                }
                _workloadOptions = value;
            }
        }

        public List<SmartDoc> SmartDocs
        {
            get
            {
                if (_smartDocs == null)
                {
                  
                    // Loaded once and cached; later inserts made directly to the table are not
                    // seen until the setter replaces the field.
                    _smartDocs = _databaseService.GetTable<SmartDoc>().ToList();
                  
                }
                return _smartDocs;
            }
            set
            {
                if (value != null)
                {
                    // Only documents whose ParentType is NotSet are deleted before the insert.
                    // Documents with any other parent type stay in the table next to the new ones.
                    var taskTypeDocs = _databaseService.GetTable<SmartDoc>().Where(x => x.ParentType == SmartDocParentType.NotSet).ToList();
                    foreach(SmartDoc doc in taskTypeDocs)
                    {
                        _databaseService.DeleteFromTable(doc);
                    }
                    foreach (SmartDoc smartDoc in value)
                    {
                        _databaseService.InsertIntoTable(smartDoc);
                    }
                }
                _smartDocs = value;
            }
        }

        /// <summary>
        /// No caching: each access reads the whole table again.
        /// </summary>
        public List<DOLEntry> DOLEntries => _databaseService.GetTable<DOLEntry>();
        public List<DOLEntryComment> DOLEntryComments => _databaseService.GetTable<DOLEntryComment>();

        public void Process(DOLEntry entry)
        {
            _databaseService.InsertIntoTable(entry);
        }

        public void Process(DOLEntryComment comment)
        {
            _databaseService.InsertIntoTable(comment);
        }

        /// <summary>
        /// Held in memory only; nothing in this file persists it.
        /// </summary>
        public CheckpointTag LastCheckpointTag { get; set; }

        #endregion Properties

        public void RemoveAll<T>() where T : new()
        {
            // Clears the table only. The cached fields behind properties such as Configuration or
            // ListOfRosters are left unchanged, so those getters can keep returning their cached
            // data.
            _databaseService.DeleteAllFromTable<T>();
        }

        public ListOfRosters ListOfRosters
        {
            get
            {
                // The first access builds the list from the Roster table and attaches each
                // roster's child rows.
                if (_listOfRosters == null)
                {
                    _listOfRosters = new ListOfRosters { Rosters = _databaseService.GetTable<Roster>().ToList() };
                    PopulateRosters();
                }
                // An empty list is rebuilt on every access, so rosters stored later are picked up.
                // On a first access to an empty table, this means the table is read twice in a
                // row.
                if (_listOfRosters.Rosters.Count == 0)
                {
                    _listOfRosters = new ListOfRosters { Rosters = _databaseService.GetTable<Roster>().ToList() };
                    PopulateRosters();
                }
                return _listOfRosters;
            }
            set
            {
                if (value != null)
                {
                    #region insert into table
                    // All five tables are cleared before the insert, so the stored rosters always
                    // match the latest value exactly, with nothing merged from before.
                    _databaseService.DeleteAllFromTable<Roster>();
                    _databaseService.DeleteAllFromTable<Location>();
                    _databaseService.DeleteAllFromTable<Address>();
                    _databaseService.DeleteAllFromTable<Coordinate>();
                    _databaseService.DeleteAllFromTable<RosterCheckPointCode>();
                    var uniqueRosters = new List<Roster>();
                    var uniqueLocations = new List<Location>();
                    var uniqueAddresses = new List<Address>();
                    var uniqueCoordinates = new List<Coordinate>();
                    var uniqueRosterCheckPointCodes = new List<RosterCheckPointCode>();
                    foreach (var roster in value.Rosters)
                    {
                        // Duplicates are removed with linear Contains checks that use the custom
                        // comparers, so the cost grows with the square of the item count.
                        if (!uniqueRosters.Contains(roster, new RosterEqualityComparer()))
                        {
                            uniqueRosters.Add(roster);
                        }
                        foreach (var location in roster.Locations)
                        {
                            // Stamping ParentId and ParentType here is what lets
                            // GetLocationsForRoster find these locations again when the table is
                            // read back.
                            location.ParentId = roster.Id;
                            location.ParentType = LocationParentType.Roster;
                            if (!uniqueLocations.Contains(location, new LocationEqualityComparer()))
                            {
                                uniqueLocations.Add(location);
                            }
                            // The address and coordinate are stamped and checked even when their
                            // location was a duplicate, so they are still linked by location.Id.
                            location.Address.LocationId = location.Id;
                            if (!uniqueAddresses.Contains(location.Address, new AddressEqualityComparer()))
                            {
                                uniqueAddresses.Add(location.Address);
                            }
                            location.Coordinate.LocationId = location.Id;
                            if (!uniqueCoordinates.Contains(location.Coordinate, new CoordinateEqualityComparer()))
                            {
                                uniqueCoordinates.Add(location.Coordinate);
                            }
                        }
                        if (roster.CheckPointCodes != null)
                        {
                            foreach (var code in roster.CheckPointCodes)
                            {
                                // Each code string becomes its own row keyed by RosterId. Example:
                                // roster 7 with codes "A" and "B" becomes rows (7,"A") and
                                // (7,"B"), which GetCheckPointCodesForRoster groups back into a
                                // list.
                                var rosterCompleteData = new RosterCheckPointCode { RosterId = roster.Id, CheckPointCode = code };
                                if (!uniqueRosterCheckPointCodes.Contains(rosterCompleteData, new RosterCheckPointCodeEqualityComparer()))
                                {
                                    uniqueRosterCheckPointCodes.Add(rosterCompleteData);
                                }
                            }
                        }
                    }
                    // The five tables are written one after another, rosters first, then
                    // locations, addresses, coordinates and checkpoint codes.
                    _databaseService.InsertAllIntoTable(uniqueRosters);
                    _databaseService.InsertAllIntoTable(uniqueLocations);
                    _databaseService.InsertAllIntoTable(uniqueAddresses);
                    _databaseService.InsertAllIntoTable(uniqueCoordinates);
                    _databaseService.InsertAllIntoTable(uniqueRosterCheckPointCodes);
                    #endregion
                }
                // A null value skips the database writes and clears only the cache, so the next
                // get reloads from the tables.
                _listOfRosters = value;
            }
        }
      
        void PopulateRosters()
        {
            if (_listOfRosters.Rosters != null)
            {
                // Each child table is read once, and the rows are matched to rosters in memory
                // instead of being queried per roster.
                var locations = _databaseService.GetTable<Location>();
                var addresses = _databaseService.GetTable<Address>();
                var coordinates = _databaseService.GetTable<Coordinate>();
                var codes = _databaseService.GetTable<RosterCheckPointCode>();
                foreach (var roster in _listOfRosters.Rosters)
                {
                    // This replaces any Locations already on the roster object with the rows
                    // linked by ParentId and the Roster parent type.
                    roster.Locations = GetLocationsForRoster(roster.Id, locations);
                    foreach (var location in roster.Locations)
                    {
                        location.Address = GetAddressForLocation(location.Id, addresses);
                        location.Coordinate = GetCoordinateForLocation(location.Id, coordinates);
                    }
                    roster.CheckPointCodes = GetCheckPointCodesForRoster(roster.Id, codes);
                }
            }
        }

        List<string> GetCheckPointCodesForRoster(long rosterId, List<RosterCheckPointCode> rosterCheckPointCodes)
        {
            // Keeps the row order of the table and returns an empty list when the roster has no
            // codes.
            return rosterCheckPointCodes.
                   Where(rcpc => rcpc.RosterId == rosterId).
                   Select(rcpc => rcpc.CheckPointCode)
                                        .ToList();
        }

        List<Location> GetLocationsForRoster(long rosterId, List<Location> locations)
        {
            // ParentType is checked as well as ParentId, so locations that belong to other kinds
            // of parent with the same id are excluded.
            return locations.
                   Where(x => x.ParentId == rosterId && x.ParentType == LocationParentType.Roster)
                   .ToList();
        }

        Address GetAddressForLocation(int locationId, List<Address> addresses)
        {
            // Returns the first matching address, or null when none is stored for the location.
            return addresses.FirstOrDefault(address => address.LocationId == locationId);
        }

        Coordinate GetCoordinateForLocation(int locationId, List<Coordinate> coordinates)
        {
            // Returns the first matching coordinate, or null when none is stored for the location.
            return coordinates.FirstOrDefault(coordinate => coordinate.LocationId == locationId);
        }


        public Config Config
        {
            get
            {
                if (_config == null)
                {
                    _config = _databaseService.GetTable<Config>().FirstOrDefault();
                    // The config is assembled from several tables: terms, control-room contact,
                    // its email addresses and the skipped reasons. When the Config table is empty,
                    // the field stays null and the next access queries again.
                    if (_config != null)
                    {
                        _config.TermsSummaryInfo = _databaseService.GetTable<TermsSummaryInfo>().FirstOrDefault();
                        _config.ControlRoomContactInfo = _databaseService.GetTable<ControlRoomContactInfo>().FirstOrDefault();
                        if (_config.ControlRoomContactInfo != null)
                        {
                            // Email rows have no link to a contact, so every stored
                            // ControlRoomEmailAddress is attached and reduced to its address
                            // string.
                            _config.ControlRoomContactInfo.ControlRoomEmailAddresses = _databaseService.GetTable<ControlRoomEmailAddress>().Select(crea => crea.EmailAddress).ToList();
                        }
                        _config.SkippedReasons = SkippedReasons;
                    }
                }
                // Update is called on every read, including reads served from the cache.
                _databaseService.Update(_config);
                return _config;
            }
            set
            {
                if(value!=null)
                {
                    // All four related tables are cleared before the insert, so exactly one config
                    // and its children stay stored.
                    _databaseService.DeleteAllFromTable<Config>();
                    _databaseService.DeleteAllFromTable<TermsSummaryInfo>();
                    _databaseService.DeleteAllFromTable<ControlRoomContactInfo>();
                    _databaseService.DeleteAllFromTable<ControlRoomEmailAddress>();
                    _databaseService.InsertIntoTable(value);
                    _databaseService.InsertIntoTable(value.TermsSummaryInfo);
                    _databaseService.InsertIntoTable(value.ControlRoomContactInfo);
                    if (value.ControlRoomContactInfo.ControlRoomEmailAddresses!=null)
                    {
                        foreach (var emailAddress in value.ControlRoomContactInfo.ControlRoomEmailAddresses)
                        {
                            // Each email string is stored as a new row with no key to its contact,
                            // which matches how the getter reads back the whole table.
                            _databaseService.InsertIntoTable(new ControlRoomEmailAddress { EmailAddress = emailAddress });
                        }
                    }
                    // Skipped reasons are handed to the SkippedReasons property rather than being
                    // inserted here.
                    SkippedReasons = value.SkippedReasons;
                }
                _config = value;
            }
        }
    }
}
