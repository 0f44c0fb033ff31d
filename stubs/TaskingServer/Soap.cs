// Stand-in for the tasking back end: its SOAP 1.1 service ("Salsa", document/literal). Every
// operation takes strings and answers with one string, a Response document the app deserialises.
using System.Text.Json.Nodes;
using System.Xml;
using System.Xml.Linq;

namespace TaskingServer
{
    public static class Soap
    {
        /// <summary>The service namespace: operation, parameter and result elements are in it.</summary>
        public const string ServiceNs = "http://www.tasking.example/Tasking";

        public const string Path = "/Soap/Salsa.asmx";

        private static readonly XNamespace Service = ServiceNs;
        private static readonly XNamespace Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
        /// <summary>Response, Data and what Data holds directly (User, WebServiceLocation, ...).</summary>
        private static readonly XNamespace Vendor = "http://www.vendor.example/Tasking";
        /// <summary>The children of Data's Tasking element (Mango.Domain.Xml.TaskingType).</summary>
        private static readonly XNamespace Mango = "http://www.quavilix.co.uk/Tasking";

        private static readonly HashSet<string> AccountOperations = new HashSet<string> { "PreAuthenticate", "CompatibilityCheck" };

        public static async Task Handle(HttpContext context, Store store)
        {
            XElement call;
            try
            {
                var request = await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
                call = request.Root?.Element(Envelope + "Body")?.Elements().FirstOrDefault();
            }
            catch (XmlException exception)
            {
                await Fault(context, "soap:Client", exception.Message);
                return;
            }

            if (call == null)
            {
                await Fault(context, "soap:Client", "No operation in the SOAP body.");
                return;
            }

            var operation = call.Name.LocalName;
            var args = new Dictionary<string, string>();
            foreach (var parameter in call.Elements())
                args[parameter.Name.LocalName] = parameter.Value;

            XElement result;
            lock (store.Gate)
            {
                result = Answer(operation, args, $"{context.Request.Scheme}://{context.Request.Host}", store);
            }

            if (result == null)
            {
                await Fault(context, "soap:Client", $"Unknown operation {operation}.");
                return;
            }

            Console.WriteLine($"SOAP {operation} {args.GetValueOrDefault("userName")}: Success={(string)result.Attribute("Success")} {(string)result.Attribute("Message")}");
            var reply = new XElement(Envelope + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Envelope),
                new XElement(Envelope + "Body",
                    new XElement(Service + (operation + "Response"),
                        new XElement(Service + (operation + "Result"), result.ToString(SaveOptions.DisableFormatting)))));
            await Write(context, 200, reply);
        }

        private static Task Fault(HttpContext context, string code, string message)
        {
            Console.WriteLine($"SOAP fault: {message}");
            return Write(context, 500, new XElement(Envelope + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Envelope),
                new XElement(Envelope + "Body",
                    new XElement(Envelope + "Fault",
                        new XElement("faultcode", code),
                        new XElement("faultstring", message)))));
        }

        private static Task Write(HttpContext context, int status, XElement envelope)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            return context.Response.WriteAsync(new XDeclaration("1.0", "utf-8", null) + envelope.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>The Response document for one operation, or null for an unknown operation.</summary>
        private static XElement Answer(string operation, Dictionary<string, string> args, string baseUrl, Store store)
        {
            string Arg(string name) => args.GetValueOrDefault(name);

            if (AccountOperations.Contains(operation))
            {
                if (!store.IsAccount(Arg("accountKey")))
                    return Reply(false, $"The account key {Arg("accountKey")} is invalid.");

                return operation == "PreAuthenticate"
                    ? Reply(true, null, new XElement(Vendor + "WebServiceLocation", new XAttribute("Url", baseUrl + Path)))
                    : Reply(true, null, new XElement(Vendor + "CompatibilityCheck", new XAttribute("AppAction", store.AppAction(Arg("accountKey")) ?? Store.Text(store.Section(null, "AppAction")) ?? "Acceptable")));
            }

            if (!Operations.Contains(operation))
                return null;

            var user = store.FindUser(Arg("accountKey"), Arg("userName"), Arg("password"));
            if (user == null)
                return Reply(false, "Invalid user name or password.");

            if (Arg("device") is string device && device.Length > 0)
                store.Devices[device] = (string)user["LoginName"];

            var tasking = store.Section(user, "Tasking") as JsonObject ?? new JsonObject();
            switch (operation)
            {
                case "Authenticate":
                    return Reply(true, null, new XElement(Vendor + "User",
                        new XAttribute("Name", (string)user["Name"]),
                        new XAttribute("AccountKey", store.AccountKey),
                        new XAttribute("LoginName", (string)user["LoginName"]),
                        Xml.Element("Features", user["Features"] ?? new JsonObject(), Vendor)));

                case "RequestConfiguration":
                    var filter = (Arg("groupFilter") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                    var groups = store.Configuration(user).Where(g => filter.Length == 0 || filter.Contains(g.Key, StringComparer.OrdinalIgnoreCase));
                    return Tasking(new XElement(Mango + "Configuration", groups.Select(g =>
                        new XElement(Mango + "Group", new XAttribute("Name", g.Key),
                            g.Value.Select(v => new XElement(Mango + "Value", new XAttribute("Key", v.Key), new XAttribute("Value", v.Value)))))));

                case "RequestWorkloadOptions":
                    return Tasking(WorkloadOptions(store, user, Parse(Arg("filterXml"))));

                case "RequestTasking":
                    return Tasking(RequestTasking(store, user, tasking, Parse(Arg("optionsXml"))));

                case "RequestTaskTypes":
                    var wanted = Parse(Arg("taskTypeListXml"))?.Descendants().Where(e => e.Name.LocalName == "Reference").Select(e => Store.Value(e, "XmlId")).ToList();
                    var taskTypes = (store.Section(user, "TaskTypes") as JsonArray ?? new JsonArray())
                        .Where(t => wanted == null || wanted.Count == 0 || wanted.Contains(Store.Text(t["XmlId"]), StringComparer.OrdinalIgnoreCase));
                    return Tasking(new XElement(Mango + "TaskTypes", taskTypes.Select(t => Xml.Element("TaskType", t, Mango))));

                case "RequestSmartDocs":
                    var docs = (store.Section(user, "SmartDocs") as JsonArray ?? new JsonArray()).Select(d => Xml.Element("SmartDoc", Links(d.DeepClone(), baseUrl), Mango));
                    return Tasking(new XElement(Mango + "SmartDocs", docs));

                case "SmartDocsReadReport":
                    return Keep(store, user, operation, Arg("smartDocsReadReportXml"), report => store.ApplyReadReport(user, report));

                case "TaskingResponse":
                    return Keep(store, user, operation, Arg("taskingResponseXml"), response => store.ApplyTaskingResponse(user, response));

                case "UnhandledErrorResponse":
                    return Keep(store, user, operation, Arg("taskingResponseXml") + Arg("errorResponseXml"), null);

                case "ConfirmDownloadResponse":
                    return Keep(store, user, operation, Arg("confirmationCode"), null);

                case "ShiftEnd":
                    store.Keep($"ShiftEnd {user["LoginName"]} {Arg("shiftItemXmlId")}");
                    store.EndShift(user, Guid.TryParse(Arg("shiftItemXmlId"), out var shiftItemXmlId) ? shiftItemXmlId : Guid.Empty);
                    return Reply(true, null);

                case "RequestCheckPoint":
                    var checkPoint = CheckPoints(tasking).FirstOrDefault(c => Same(c["CheckPointCode"], Arg("checkpointCode")) && (string.IsNullOrEmpty(Arg("customerCode")) || Same(c["CustomerCode"], Arg("customerCode"))));
                    return checkPoint == null
                        ? Reply(false, $"The checkpoint {Arg("checkpointCode")} does not exist.")
                        : Tasking(new XElement(Mango + "CheckPoints", Xml.Element("CheckPoint", checkPoint, Mango)));

                case "RequestCheckPointsOfCustomer":
                    return Tasking(new XElement(Mango + "CheckPoints", CheckPoints(tasking).Where(c => Same(c["CustomerCode"], Arg("customerCode"))).Select(c => Xml.Element("CheckPoint", c, Mango))));

                case "RequestCheckPointOffSiteInfo":
                    var site = CheckPoints(tasking).FirstOrDefault(c => Same(c["CheckPointCode"], Arg("checkpointCode")));
                    if (site == null)
                        return Reply(false, $"The checkpoint {Arg("checkpointCode")} does not exist.");
                    var owner = Customers(tasking).FirstOrDefault(c => Same(c["CustomerCode"], Store.Text(site["CustomerCode"])));
                    return Tasking(new XElement(Mango + "CheckPointOffSiteInfo",
                        new XAttribute("CompanyName", Store.Text(owner?["CompanyName"]) ?? ""),
                        new XAttribute("CheckPointName", Store.Text(site["Name"]) ?? ""),
                        new XAttribute("OffSiteLookUpTitle", Store.Text(site["OffSiteLookUpTitle"]) ?? ""),
                        new XAttribute("OffSiteLookUpBody", Store.Text(site["OffSiteLookUpBody"]) ?? "")));

                case "RequestCustomer":
                case "RequestCustomerOffSiteInfo":
                    return Tasking(new XElement(Mango + "Customers", Customers(tasking).Where(c => Same(c["CustomerCode"], Arg("customerCode"))).Select(c => Xml.Element("Customer", c, Mango))));

                case "RequestHasWorkChanged":
                    return Reply(true, null);

                case "RequestNotifications":
                    return Tasking(tasking["Notifications"] == null ? null : Xml.Element("Notifications", tasking["Notifications"], Mango));

                case "RequestUsers":
                case "RequestUser":
                    var users = store.Users.Where(u => operation == "RequestUsers" || Same(u["LoginName"], Arg("requestedLoginName")));
                    return Tasking(new XElement(Mango + "Users", users.Select(u => new XElement(Mango + "User",
                        new XAttribute("XmlId", Store.Text(u["XmlId"]) ?? Guid.Empty.ToString()),
                        new XAttribute("Forename", Store.Text(u["Forename"]) ?? ""),
                        new XAttribute("Surname", Store.Text(u["Surname"]) ?? ""),
                        new XAttribute("LoginName", (string)u["LoginName"]),
                        new XAttribute("Active", "true")))));
            }

            return null;
        }

        private static readonly HashSet<string> Operations = new HashSet<string>
        {
            "Authenticate", "RequestConfiguration", "RequestWorkloadOptions", "RequestTasking", "RequestTaskTypes", "RequestSmartDocs",
            "SmartDocsReadReport", "TaskingResponse", "UnhandledErrorResponse", "ConfirmDownloadResponse", "ShiftEnd", "RequestCheckPoint",
            "RequestCheckPointsOfCustomer", "RequestCheckPointOffSiteInfo", "RequestCustomer", "RequestCustomerOffSiteInfo",
            "RequestHasWorkChanged", "RequestNotifications", "RequestUsers", "RequestUser"
        };

        private static XElement Reply(bool success, string message, params object[] data)
        {
            var response = new XElement(Vendor + "Response", new XAttribute("Success", success ? "true" : "false"));
            if (message != null)
                response.Add(new XAttribute("Message", message));
            if (data.Length > 0)
                response.Add(new XElement(Vendor + "Data", data));
            return response;
        }

        private static XElement Tasking(params object[] content)
        {
            return Reply(true, null, new XElement(Vendor + "Tasking", content));
        }

        /// <summary>Keeps a posted document and applies it; a document that is not XML is refused.</summary>
        private static XElement Keep(Store store, JsonObject user, string operation, string posted, Action<XElement> apply)
        {
            store.Keep($"{operation} {user["LoginName"]} {posted}");
            if (apply != null)
            {
                var document = Parse(posted);
                if (document == null)
                    return Reply(false, $"{operation}: the document is not valid XML.");
                apply(document);
            }

            return Reply(true, null);
        }

        private static XElement Parse(string xml)
        {
            try
            {
                return string.IsNullOrWhiteSpace(xml) ? null : XElement.Parse(xml);
            }
            catch (XmlException)
            {
                return null;
            }
        }

        private static bool Same(JsonNode value, string text)
        {
            return string.Equals(Store.Text(value), text?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static IEnumerable<JsonNode> CheckPoints(JsonObject tasking)
        {
            return tasking["CheckPoints"]?["CheckPoint"] as JsonArray ?? new JsonArray();
        }

        private static IEnumerable<JsonNode> Customers(JsonObject tasking)
        {
            return tasking["Customers"]?["Customer"] as JsonArray ?? new JsonArray();
        }

        /// <summary>Every DocLink given as a path on this server becomes a full URL.</summary>
        public static JsonNode Links(JsonNode node, string baseUrl)
        {
            if (node is JsonObject o && Store.Text(o["DocLink"]) is string link && link.StartsWith('/'))
                o["DocLink"] = baseUrl + link;
            foreach (var child in node is JsonObject obj ? obj.Select(p => p.Value) : node as JsonArray ?? Enumerable.Empty<JsonNode>())
            {
                if (child is JsonObject || child is JsonArray)
                    Links(child, baseUrl);
            }

            return node;
        }

        /// <summary>
        /// The workload: the section's action (and message), with one option per roster of the
        /// account that is not finished, the user's own first, then the shift patterns. A site
        /// filter keeps those that list the scanned checkpoint.
        /// </summary>
        private static XElement WorkloadOptions(Store store, JsonObject user, XElement filterXml)
        {
            var section = (store.Section(user, "WorkloadOptions") as JsonObject)?.DeepClone() as JsonObject ?? new JsonObject();
            section["XmlId"] ??= Guid.NewGuid().ToString();
            section["ActionToPerform"] ??= "WorkloadOptions";
            var element = Xml.Element("WorkloadOptions", section, Mango);

            var code = filterXml == null ? null : Store.Value(filterXml, "CheckpointCode");
            var rosters = store.AllRosters()
                .Where(r => (int)r.Roster["StatusId"] is not (4 or 6 or 2))
                .Where(r => string.IsNullOrEmpty(code) || (r.Roster["CheckPointCodes"] as JsonArray)?.Any(c => Same(c, code)) == true)
                .OrderByDescending(r => r.User == user);
            foreach (var (owner, roster) in rosters)
            {
                element.Add(new XElement(Mango + "Option",
                    new XAttribute("XmlId", Store.Text(roster["XmlId"])),
                    new XAttribute("Nature", "Roster"),
                    new XAttribute("ServiceName", Store.Text(roster["ServiceName"]) ?? ""),
                    new XAttribute("LocationName", Store.Text(roster["Locations"]?[0]?["Name"]) ?? ""),
                    new XAttribute("StartTime", Store.Text(roster["From"])),
                    new XAttribute("EndTime", Store.Text(roster["To"])),
                    new XAttribute("Status", Store.StatusName((int)roster["StatusId"])),
                    new XAttribute("TaskingUserName", (string)owner["Name"]),
                    new XAttribute("RequiredToBeConfirmed", (int)roster["StatusId"] == 7 ? "true" : "false"),
                    new XAttribute("TaskingUserSelf", owner == user ? "true" : "false"),
                    new XAttribute("GradeAbbreviation", Store.Text(roster["GradeAbbreviation"]) ?? ""),
                    new XAttribute("AssociatedSmartDocs", Store.Text(roster["AssociatedSmartDocs"]) ?? "false"),
                    new XAttribute("RosterTypeId", Store.Text(roster["TypeId"]) ?? "0")));
            }
            foreach (var pattern in (store.Section(user, "ShiftPatterns") as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                .Where(p => string.IsNullOrEmpty(code) || (p["CheckPointCodes"] as JsonArray)?.Any(c => Same(c, code)) == true))
            {
                element.Add(new XElement(Mango + "Option",
                    new XAttribute("XmlId", Store.Text(pattern["XmlId"])),
                    new XAttribute("Nature", "ShiftPattern"),
                    new XAttribute("ServiceName", Store.Text(pattern["ServiceName"]) ?? ""),
                    new XAttribute("LocationName", Store.Text(pattern["LocationName"]) ?? ""),
                    new XAttribute("StartTime", Store.Text(pattern["From"])),
                    new XAttribute("EndTime", Store.Text(pattern["To"])),
                    new XAttribute("TaskingUserName", (string)user["Name"]),
                    new XAttribute("TaskingUserSelf", "true"),
                    new XAttribute("GradeAbbreviation", Store.Text(pattern["GradeAbbreviation"]) ?? "")));
            }

            return element;
        }

        /// <summary>
        /// The user's tasking (what is still to do), with the forms they may fill in listed by
        /// reference, and the roster asked for. Smart-forms requests get only the forms; open
        /// scanning gets no patrols or shift items.
        /// </summary>
        private static IEnumerable<XElement> RequestTasking(Store store, JsonObject user, JsonObject tasking, XElement optionsXml)
        {
            var extras = optionsXml?.Descendants().FirstOrDefault(e => e.Name.LocalName == "RequestTaskingExtras");
            var action = extras == null ? null : Store.Value(extras, "ActionToPerform");
            var rosterXmlId = extras == null ? null : Store.Value(extras, "RosterXmlId");

            var taskTypes = store.Section(user, "TaskTypes") as JsonArray ?? new JsonArray();
            yield return new XElement(Mango + "UnplannedTaskTypeLists",
                new XElement(Mango + "UnplannedTaskTypes",
                    new XAttribute("LoginName", (string)user["LoginName"]),
                    new XAttribute("Action", "Add"),
                    taskTypes.Select(t => new XElement(Mango + "Reference", new XAttribute("XmlId", Store.Text(t["XmlId"]))))));
            if (action == "SmartFormsForMySmartTask" || action == "SmartFormsOnly")
                yield break;

            foreach (var section in tasking)
            {
                if (section.Key == "Roster" || (action == "OpenScanning" && (section.Key == "Patrols" || section.Key == "ShiftItems")))
                    continue;
                yield return Xml.Element(section.Key, section.Value, Mango);
            }

            var roster = store.AllRosters().Select(r => r.Roster).FirstOrDefault(r => Guid.TryParse(rosterXmlId, out var id) && id != Guid.Empty && Same(r["XmlId"], id.ToString()));
            if (roster != null)
                yield return Store.RosterElement(roster, Mango);
            else if (tasking["Roster"] is JsonObject fixedRoster)
                yield return Store.RosterElement(fixedRoster, Mango);
        }
    }

    /// <summary>
    /// JSON written in the shape of the XML the app reads: an object is an element, its strings,
    /// numbers and booleans are attributes, an object member is a child element, an array member is
    /// one child element per item (a plain value in an array is an element holding that text), and
    /// "xmlns" moves the element and what it holds into another namespace.
    /// </summary>
    public static class Xml
    {
        public static XElement Element(string name, JsonNode node, XNamespace ns)
        {
            if (node is JsonObject o && o["xmlns"] != null)
                ns = (string)o["xmlns"];
            var element = new XElement(ns + name);
            if (node is JsonValue value)
            {
                element.Value = Store.Text(value);
                return element;
            }

            foreach (var (key, child) in (JsonObject)node)
            {
                if (key == "xmlns" || child == null)
                    continue;
                if (child is JsonObject)
                    element.Add(Element(key, child, ns));
                else if (child is JsonArray items)
                    element.Add(items.Where(i => i != null).Select(i => Element(key, i, ns)));
                else
                    element.Add(new XAttribute(key, Store.Text(child)));
            }

            return element;
        }
    }
}
