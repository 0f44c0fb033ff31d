// Stand-in for the tasking back end (a server that commands the devices): the SOAP operations and
// the JSON /api endpoints that the app calls, answered from the JSON data file named by --data.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using TaskingServer;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
var dataFile = builder.Configuration["data"];
if (string.IsNullOrEmpty(dataFile))
{
    Console.Error.WriteLine("usage: TaskingServer --urls http://127.0.0.1:5080 --data DATA.json");
    return 2;
}

var store = Store.Load(dataFile);
var jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
var app = builder.Build();

// SOAP: the service path, and any other *.asmx path (the app's first URL before PreAuthenticate
// points it at the service path).
app.MapPost("/{**path}", async (HttpContext context, string path) =>
{
    if (path == null || !path.EndsWith(".asmx", StringComparison.OrdinalIgnoreCase))
        return Results.NotFound();
    await Soap.Handle(context, store);
    return Results.Empty;
});

// A smart doc's text, for the DocLink the app opens.
app.MapGet("/docs/{xmlId}", (string xmlId) =>
{
    lock (store.Gate)
    {
        var doc = store.Users.Select(u => store.Section(u, "SmartDocs")).OfType<JsonArray>().SelectMany(d => d)
            .FirstOrDefault(d => string.Equals(Store.Text(d?["XmlId"]), xmlId, StringComparison.OrdinalIgnoreCase));
        return doc == null ? Results.NotFound() : Results.Text(Store.Text(doc["Text"]) ?? "", "text/plain");
    }
});

// JSON: every call carries Basic base64("accountKey:userName:password"); a refused logon gets an
// Error body, which the app shows.
var api = app.MapGroup("/api");
api.AddEndpointFilter(async (context, next) =>
{
    var http = context.HttpContext;
    var user = Logon(http.Request.Headers.Authorization);
    Console.WriteLine($"REST {http.Request.Method} {http.Request.Path} {user?["LoginName"]}");
    if (user == null)
        return Error(401, 2003, "Invalid user name or password.");
    http.Items["user"] = user;
    return await next(context);
});

api.MapGet("/config", (HttpContext c) => Answer(c, user => store.Section(user, "Config")));
api.MapGet("/terms", (HttpContext c) => Answer(c, user => new JsonObject { ["Terms"] = store.Section(user, "Terms")?.DeepClone() ?? new JsonArray() }));
api.MapGet("/rosters", (HttpContext c) => Answer(c, user => new JsonObject { ["Rosters"] = store.Rosters(user).DeepClone() }));
api.MapGet("/runsheet", (HttpContext c) => Answer(c, user => store.Section(user, "RunSheet") is JsonNode runSheet ? Soap.Links(runSheet.DeepClone(), BaseUrl(c)) : null));
api.MapGet("/employeepaysummary", (HttpContext c) => Answer(c, user => store.Section(user, "EmployeePaySummary")));
api.MapGet("/videocallconfig", (HttpContext c) => Answer(c, user => store.Section(user, "VideoCallConfig")));

api.MapGet("/absences", (HttpContext c) => Answer(c, user =>
{
    var option = Parse(c.Request.Headers["AbsenceOption"]);
    return store.Absences(user, (int?)option?["AbsenceType"] ?? 0);
}));

api.MapPost("/rosterstatuschange", async (HttpContext c) =>
{
    var body = await Body(c);
    var request = body?["Request"] is JsonNode r && r.GetValueKind() == JsonValueKind.Number
        ? new[] { "None", "Accept", "Reject", "ShiftStart", "ShiftEnd" }.ElementAtOrDefault((int)r)
        : Store.Text(body?["Request"]);
    var ids = (body?["RosterXmlIds"] as JsonArray ?? new JsonArray()).Select(i => Guid.TryParse(Store.Text(i), out var id) ? id : Guid.Empty).ToList();
    return Answer(c, user => Kept($"rosterstatuschange {user["LoginName"]} {body?.ToJsonString()}", store.ChangeRosterStatus(user, request, ids)));
});

api.MapPost("/absencechange", async (HttpContext c) =>
{
    var body = await Body(c);
    return Answer(c, user => Kept($"absencechange {user["LoginName"]} {body?.ToJsonString()}",
        store.ChangeAbsences(user, body?["Absences"] as JsonArray ?? new JsonArray(), (int?)body?["AbsenceChangeType"] ?? 0)));
});

api.MapPost("/rosterdata", async (HttpContext c) =>
{
    var body = await Body(c);
    return Answer(c, user => Kept($"rosterdata {user["LoginName"]} {body?.ToJsonString()}",
        new JsonArray(store.RosterData(user, Store.Text(body?["CheckPointCode"]), Store.Text(body?["SiteIdentificationNumber"])))));
});

api.MapPost("/videocallrequest", async (HttpContext c) =>
{
    var body = await Body(c);
    return Answer(c, user => Kept($"videocallrequest {user["LoginName"]} {body?.ToJsonString()}",
        new JsonObject { ["Success"] = true, ["Errors"] = new JsonArray() }));
});

api.MapDelete("/deviceregistrations/{device}", (HttpContext c, string device) => Answer(c, user =>
{
    store.Devices.Remove(device);
    return new JsonObject();
}));

app.Run();
return 0;

JsonObject Logon(string authorization)
{
    if (authorization == null || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
        return null;
    try
    {
        var parts = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())).Split(':', 3);
        lock (store.Gate)
            return parts.Length == 3 ? store.FindUser(parts[0], parts[1], parts[2]) : null;
    }
    catch (FormatException)
    {
        return null;
    }
}

// The answer is written out while the store is locked, so no later change can slip into it. No
// section to answer with is an error the app shows.
IResult Answer(HttpContext context, Func<JsonObject, JsonNode> answer)
{
    lock (store.Gate)
    {
        var node = answer((JsonObject)context.Items["user"]);
        return node == null
            ? Error(404, 2008, $"Nothing is held for {context.Request.Path}.")
            : Results.Content(node.ToJsonString(jsonOptions), "application/json");
    }
}

JsonNode Kept(string what, JsonNode answer)
{
    store.Keep(what);
    return answer;
}

IResult Error(int status, int code, string message)
{
    var error = new JsonObject { ["Code"] = code, ["Message"] = message, ["Description"] = message };
    return Results.Content(error.ToJsonString(jsonOptions), "application/json", Encoding.UTF8, status);
}

async Task<JsonNode> Body(HttpContext context)
{
    using var reader = new StreamReader(context.Request.Body);
    return Parse(await reader.ReadToEndAsync());
}

JsonNode Parse(string json)
{
    try
    {
        return string.IsNullOrWhiteSpace(json) ? null : JsonNode.Parse(json);
    }
    catch (JsonException)
    {
        return null;
    }
}

string BaseUrl(HttpContext context)
{
    return $"{context.Request.Scheme}://{context.Request.Host}";
}
