// Stand-in for the tasking back end: what it holds. The data file is loaded into a JSON tree and
// every change the app posts is made in that tree, so later answers come from it.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TaskingServer
{
    /// <summary>
    /// One account with its users. A user may carry its own copy of any section (Rosters,
    /// Configuration, Tasking, ...): Section returns it in place of the account's. Callers lock Gate
    /// around every use.
    /// </summary>
    public class Store
    {
        private static readonly string[] RosterStatusNames = { "Unconfirmed", "Confirmed", "Nulled", "InProgress", "Completed", "Dropping", "Dropped", "Scheduled" };
        private static readonly string[] RosterTypeNames = { "NotSet", "IVR", "Mobile", "MobileSharedPrimary", "MobileSharedSecondary" };

        private const int RosterConfirmed = 1, RosterInProgress = 3, RosterCompleted = 4, RosterDropped = 6, RosterScheduled = 7;
        private const int AbsenceDeleted = 3, AbsenceRequested = 4;
        private const int JobInProgress = 2, JobCompleted = 3, JobAccepted = 6, JobRejected = 7;
        private const int ActivityCompleted = 2, RunSheetCompleted = 2;

        private readonly JsonObject _data;

        public object Gate { get; } = new object();

        /// <summary>Everything the app has posted, oldest first, as it arrived.</summary>
        public List<string> Received { get; } = new List<string>();

        public void Keep(string what)
        {
            Received.Add(what);
            Console.WriteLine("kept: " + (what.Length > 300 ? what.Substring(0, 300) + "..." : what));
        }

        /// <summary>Device identifier → login name, from every call that named a device.</summary>
        public Dictionary<string, string> Devices { get; } = new Dictionary<string, string>();

        private Store(JsonObject data)
        {
            _data = data;
        }

        /// <summary>
        /// Loads the data file. When it names a BaseDate (the moment its dates were written for),
        /// every date in it is moved by the time between that moment and now, so shifts stay current
        /// and what is due stays due at any hour.
        /// </summary>
        public static Store Load(string path)
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            var data = JsonNode.Parse(File.ReadAllText(path), documentOptions: options).AsObject();
            if (data["BaseDate"] != null)
            {
                var shift = DateTime.Now - DateTime.Parse((string)data["BaseDate"], CultureInfo.InvariantCulture);
                ShiftDates(data, new TimeSpan(shift.Days, shift.Hours, shift.Minutes, 0));
            }

            return new Store(data);
        }

        private static readonly Regex DateTimeText = new Regex(@"^\d{4}-\d{2}-\d{2}T\d{2}:\d{2}");

        private static void ShiftDates(JsonNode node, TimeSpan shift)
        {
            foreach (var (child, replace) in Children(node))
            {
                if (child is JsonValue value && value.GetValueKind() == JsonValueKind.String && DateTimeText.IsMatch((string)value))
                {
                    var text = (string)value;
                    var moved = Regex.IsMatch(text, @"(Z|[+-]\d{2}:\d{2})$")
                        ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture).Add(shift).ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture)
                        : DateTime.Parse(text, CultureInfo.InvariantCulture).Add(shift).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                    replace(JsonValue.Create(moved));
                }
                else if (child != null)
                {
                    ShiftDates(child, shift);
                }
            }
        }

        private static IEnumerable<(JsonNode, Action<JsonNode>)> Children(JsonNode node)
        {
            if (node is JsonObject o)
            {
                foreach (var key in o.Select(p => p.Key).ToList())
                    yield return (o[key], n => o[key] = n);
            }
            else if (node is JsonArray a)
            {
                for (var i = 0; i < a.Count; i++)
                {
                    var index = i;
                    yield return (a[i], n => a[index] = n);
                }
            }
        }

        public string AccountKey => (string)_data["AccountKey"];

        public IEnumerable<JsonObject> Users => _data["Users"].AsArray().OfType<JsonObject>();

        public bool IsAccount(string accountKey)
        {
            return string.Equals(accountKey?.Trim(), AccountKey, StringComparison.OrdinalIgnoreCase) || AppAction(accountKey) != null;
        }

        /// <summary>
        /// The compatibility check's answer for an account key: the data's AppActions name other
        /// keys of the account whose devices are asked to update; the account's own key gets AppAction.
        /// </summary>
        public string AppAction(string accountKey)
        {
            var actions = _data["AppActions"] as JsonObject;
            var key = actions?.Select(p => p.Key).FirstOrDefault(k => string.Equals(k, accountKey?.Trim(), StringComparison.OrdinalIgnoreCase));
            return key != null ? Text(actions[key]) : null;
        }

        /// <summary>The user with this login name and password in this account, or null.</summary>
        public JsonObject FindUser(string accountKey, string loginName, string password)
        {
            return IsAccount(accountKey)
                ? Users.FirstOrDefault(u => string.Equals((string)u["LoginName"], loginName?.Trim(), StringComparison.OrdinalIgnoreCase) && (string)u["Password"] == password)
                : null;
        }

        public JsonNode Section(JsonObject user, string name)
        {
            return user?[name] ?? _data[name];
        }

        /// <summary>
        /// Configuration groups (group → key → value): the account's, with the user's values over them.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Configuration(JsonObject user)
        {
            var groups = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var source in new[] { _data["Configuration"], user["Configuration"] }.OfType<JsonObject>())
            {
                foreach (var group in source)
                {
                    if (!groups.TryGetValue(group.Key, out var values))
                        groups[group.Key] = values = new Dictionary<string, string>();
                    foreach (var value in group.Value.AsObject())
                        values[value.Key] = Text(value.Value);
                }
            }

            return groups;
        }

        /// <summary>Scalar JSON as XML text: strings as they are, true/false and numbers as written.</summary>
        public static string Text(JsonNode value)
        {
            return value == null ? null : value.GetValueKind() == JsonValueKind.String ? (string)value : value.ToJsonString();
        }

        #region Rosters

        public JsonArray Rosters(JsonObject user)
        {
            return Section(user, "Rosters") as JsonArray ?? new JsonArray();
        }

        /// <summary>Every roster of the account with its user, each roster once.</summary>
        public IEnumerable<(JsonObject User, JsonObject Roster)> AllRosters()
        {
            var seen = new HashSet<JsonNode>();
            return Users.SelectMany(u => Rosters(u).OfType<JsonObject>().Where(seen.Add).Select(r => (u, r))).ToList();
        }

        private static Guid Id(JsonNode node)
        {
            return Id(Text(node));
        }

        private static Guid Id(string text)
        {
            return Guid.TryParse(text, out var id) ? id : Guid.Empty;
        }

        /// <summary>
        /// Applies one roster request (Accept, Reject, ShiftStart, ShiftEnd) to each roster named,
        /// where the roster's status allows it.
        /// </summary>
        public JsonArray ChangeRosterStatus(JsonObject user, string request, IEnumerable<Guid> rosterXmlIds)
        {
            var results = new JsonArray();
            foreach (var xmlId in rosterXmlIds)
            {
                var roster = Rosters(user).OfType<JsonObject>().FirstOrDefault(r => Id(r["XmlId"]) == xmlId);
                string error = null;
                if (roster == null)
                {
                    error = $"Roster {xmlId} does not exist.";
                }
                else
                {
                    var status = (int)roster["StatusId"];
                    int? next = request switch
                    {
                        "Accept" when status == RosterScheduled || status == 0 => RosterConfirmed,
                        "Reject" when status == RosterScheduled || status == 0 || status == RosterConfirmed => RosterDropped,
                        "ShiftStart" when status == RosterConfirmed => RosterInProgress,
                        "ShiftEnd" when status == RosterInProgress => RosterCompleted,
                        _ => null
                    };
                    if (next == null)
                        error = $"{request} is not allowed for a roster that is {StatusName(status)}.";
                    else
                        roster["StatusId"] = next.Value;
                }

                results.Add(new JsonObject { ["RosterXmlId"] = xmlId.ToString(), ["Success"] = error == null, ["Errors"] = Errors(error) });
            }

            return results;
        }

        /// <summary>
        /// A site scan or site number: starts the confirmed shift there, or ends the one in progress.
        /// </summary>
        public JsonObject RosterData(JsonObject user, string checkPointCode, string siteIdentificationNumber)
        {
            var roster = Rosters(user).OfType<JsonObject>()
                .Where(r => (int)r["StatusId"] == RosterConfirmed || (int)r["StatusId"] == RosterInProgress)
                .OrderByDescending(r => (int)r["StatusId"] == RosterInProgress)
                .FirstOrDefault(r =>
                    (checkPointCode != null && (r["CheckPointCodes"] as JsonArray)?.Any(c => string.Equals(Text(c), checkPointCode, StringComparison.OrdinalIgnoreCase)) == true)
                    || (siteIdentificationNumber != null && (r["Locations"] as JsonArray)?.Any(l => Text(l?["LocationSin"]) == siteIdentificationNumber) == true));
            if (roster == null)
                return new JsonObject { ["Success"] = false, ["Errors"] = Errors($"No confirmed shift at {checkPointCode ?? siteIdentificationNumber}.") };

            roster["StatusId"] = (int)roster["StatusId"] == RosterInProgress ? RosterCompleted : RosterInProgress;
            return new JsonObject { ["Success"] = true, ["Errors"] = new JsonArray() };
        }

        public static string StatusName(int status)
        {
            return status >= 0 && status < RosterStatusNames.Length ? RosterStatusNames[status] : status.ToString();
        }

        /// <summary>
        /// The roster as the tasking XML carries it: its values as child elements in no namespace
        /// (MangoModel.Roster's XmlRoot namespace is empty, and the app's serializer reads its
        /// members there), its type as the Type attribute.
        /// </summary>
        public static XElement RosterElement(JsonObject roster, XNamespace ns)
        {
            var typeId = (int?)roster["TypeId"] ?? 0;
            var element = new XElement(ns + "Roster", new XAttribute("Type", typeId < RosterTypeNames.Length ? RosterTypeNames[typeId] : "NotSet"));
            foreach (var name in new[] { "XmlId", "StatusId", "From", "To", "TypeId", "NoteTitle", "NoteDetail", "ServiceName", "GradeAbbreviation" })
            {
                if (roster[name] != null)
                    element.Add(new XElement(name, Text(roster[name])));
            }

            return element;
        }

        #endregion

        #region Absences

        public JsonObject Absences(JsonObject user, int absenceType)
        {
            var absences = (Section(user, "Absences") as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                .Where(a => (int)a["AbsenceStatus"] != AbsenceDeleted && (absenceType == 0 || ((int)a["AbsenceType"] & absenceType) != 0));
            return new JsonObject
            {
                ["Absences"] = new JsonArray(absences.Select(a => a.DeepClone()).ToArray()),
                ["AbsenceSummary"] = Section(user, "AbsenceSummary")?.DeepClone()
            };
        }

        /// <summary>
        /// A request adds each absence as Requested; a delete marks the named absences Deleted.
        /// </summary>
        public JsonArray ChangeAbsences(JsonObject user, JsonArray changes, int absenceChangeType)
        {
            if (user["Absences"] == null && _data["Absences"] == null)
                user["Absences"] = new JsonArray();
            var absences = (JsonArray)Section(user, "Absences");
            var results = new JsonArray();
            foreach (var change in changes.OfType<JsonObject>())
            {
                var xmlId = Id(change["XmlId"]);
                string error = null;
                if (absenceChangeType == 1)
                {
                    if (xmlId == Guid.Empty)
                        xmlId = Guid.NewGuid();
                    var absence = (JsonObject)change.DeepClone();
                    absence["XmlId"] = xmlId.ToString();
                    absence["AbsenceStatus"] = AbsenceRequested;
                    absence["AbsenceStatusDetail"] = "Requested";
                    absence["AbsenceChangeType"] = 0;
                    absence["LastModifiedBy"] = (string)user["Name"];
                    absence["LastModifiedAt"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                    absences.Add(absence);
                }
                else
                {
                    var absence = absences.OfType<JsonObject>().FirstOrDefault(a => Id(a["XmlId"]) == xmlId && (int)a["AbsenceStatus"] != AbsenceDeleted);
                    if (absence == null)
                    {
                        error = $"Absence {xmlId} does not exist.";
                    }
                    else
                    {
                        absence["AbsenceStatus"] = AbsenceDeleted;
                        absence["AbsenceStatusDetail"] = "Deleted";
                    }
                }

                results.Add(new JsonObject { ["AbsenceXmlId"] = xmlId.ToString(), ["Success"] = error == null, ["Errors"] = Errors(error) });
            }

            return results;
        }

        private static JsonArray Errors(string error)
        {
            return error == null ? new JsonArray() : new JsonArray(JsonValue.Create(error));
        }

        #endregion

        #region Tasking responses

        /// <summary>
        /// Takes in a tasking response document: each shift item it completes leaves the tasking and
        /// completes its run-sheet activity; patrol start, end, accept and reject move the job on.
        /// </summary>
        public void ApplyTaskingResponse(JsonObject user, XElement tasking)
        {
            // Each answer of a form (a Result), its values shortened, for whoever watches the log.
            foreach (var result in tasking.Descendants().Where(e => e.Name.LocalName == "Result" && e.Attribute("Key") != null))
            {
                var values = result.DescendantsAndSelf().SelectMany(e => e.Attributes()).Where(a => a.Name != "Key")
                    .Select(a => $"{a.Name}={(a.Value.Length > 40 ? a.Value.Substring(0, 40) + "..." : a.Value)}");
                Console.WriteLine($"answer: {user["LoginName"]} {(string)result.Attribute("Key")} {string.Join(" ", values)}");
            }
            foreach (var response in tasking.Descendants().Where(e => e.Attribute("ShiftItemXmlId") != null))
            {
                var shiftItemXmlId = Id((string)response.Attribute("ShiftItemXmlId"));
                var activity = (string)response.Attribute("Activity");
                if (activity == "Skipped")
                {
                    // A skipped checkpoint's reason (its key and the guard's words), for whoever watches the log.
                    var reason = response.Descendants().SelectMany(e => e.Attributes()).Select(a => $"{a.Name}={a.Value}");
                    Console.WriteLine($"skipped: {user["LoginName"]} {shiftItemXmlId} {string.Join(" ", reason)}");
                }
                switch (response.Name.LocalName)
                {
                    case "CheckpointShiftItem" when activity == "Scanned" || activity == "Skipped":
                    case "CheckCallShiftItem":
                    case "SmartFormShiftItem":
                    case "SmartDocShiftItem":
                        CompleteShiftItem(user, shiftItemXmlId, null);
                        break;
                    case "PatrolStartShiftItem":
                        CompleteShiftItem(user, shiftItemXmlId, JobInProgress);
                        break;
                    case "PatrolEndShiftItem":
                        CompleteShiftItem(user, shiftItemXmlId, JobCompleted);
                        break;
                    case "PatrolAcceptShiftItem":
                        SetJobStatus(user, shiftItemXmlId, JobAccepted);
                        break;
                    case "PatrolRejectShiftItem":
                        SetJobStatus(user, shiftItemXmlId, JobRejected);
                        break;
                }
            }
        }

        /// <summary>Shift end: the shift-end item is done, and so is the run sheet it ends.</summary>
        public void EndShift(JsonObject user, Guid shiftItemXmlId)
        {
            CompleteShiftItem(user, shiftItemXmlId, null);
            if (Section(user, "RunSheet") is JsonObject runSheet && Id(runSheet["ShiftEndShiftItemXmlId"]) == shiftItemXmlId)
                runSheet["Status"] = RunSheetCompleted;
        }

        private void CompleteShiftItem(JsonObject user, Guid shiftItemXmlId, int? jobStatus)
        {
            if (Section(user, "Tasking")?["ShiftItems"] is JsonObject shiftItems)
            {
                foreach (var kind in shiftItems.Select(p => p.Key).ToList())
                {
                    if (shiftItems[kind] is JsonArray items)
                    {
                        foreach (var item in items.Where(i => Id(i?["XmlId"]) == shiftItemXmlId).ToList())
                            items.Remove(item);
                    }
                    else if (Id(shiftItems[kind]?["XmlId"]) == shiftItemXmlId)
                    {
                        shiftItems.Remove(kind);
                    }
                }
            }

            foreach (var (job, activity) in Activities(user).Where(a => Id(a.Activity["XmlId"]) == shiftItemXmlId))
            {
                activity["Status"] = ActivityCompleted;
                if (jobStatus != null)
                    job["Status"] = jobStatus.Value;
            }
        }

        private void SetJobStatus(JsonObject user, Guid shiftItemXmlId, int jobStatus)
        {
            foreach (var (job, _) in Activities(user).Where(a => Id(a.Activity["XmlId"]) == shiftItemXmlId))
                job["Status"] = jobStatus;
        }

        private IEnumerable<(JsonObject Job, JsonObject Activity)> Activities(JsonObject user)
        {
            var jobs = (Section(user, "RunSheet")?["Jobs"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();
            return jobs.SelectMany(job => (job["Activities"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(a => (job, a))).ToList();
        }

        /// <summary>
        /// A smart-docs read report: each document presented or confirmed is marked as previously
        /// presented or confirmed for the user's later requests.
        /// </summary>
        public void ApplyReadReport(JsonObject user, XElement report)
        {
            var docs = (Section(user, "SmartDocs") as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
            foreach (var read in report.DescendantsAndSelf().Where(e => e.Name.LocalName == "SmartDocReadReport"))
            {
                var doc = docs.FirstOrDefault(d => Id(d["XmlId"]) == Id(Value(read, "XmlId")));
                if (doc == null)
                    continue;
                Console.WriteLine($"read: {user["LoginName"]} {Id(doc["XmlId"])} presented {Value(read, "DatePresented")} confirmed {Value(read, "DateConfirmed")} notes {Value(read, "Notes")}");
                if (IsSet(Value(read, "DatePresented")))
                    doc["PreviouslyPresented"] = true;
                if (IsSet(Value(read, "DateConfirmed")))
                    doc["PreviouslyConfirmed"] = true;
                if (Value(read, "Notes") is string notes && notes.Length > 0)
                    doc["Notes"] = notes;
            }
        }

        /// <summary>An attribute's value, or else a child element's (any namespace).</summary>
        public static string Value(XElement element, string name)
        {
            return (string)element.Attribute(name) ?? element.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
        }

        private static bool IsSet(string date)
        {
            return DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out var value) && value.Year > 1;
        }

        #endregion
    }
}
