// Stands in for the distributor's XML sync server (a replacement for tests and local runs):
// the xmlpogsync protocol the client speaks in src/Synchronizator/DBBrarovel.cs.
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace EvraDorServer;

/// <summary>
/// POST /external/xmlpogsync/ with the form field <c>query=&lt;urlencoded XML&gt;</c>:
/// <code>
/// &lt;communication id="c"&gt;&lt;query id="q" command="GetList|GetIdList" object="eis_product" perpage="500" from="0"
///     authkey="…" compression="gzip"&gt;&lt;arguments&gt;&lt;argument attribute=… comparator=… value=…/&gt;…&lt;/arguments&gt;&lt;/query&gt;&lt;/communication&gt;
/// &lt;communication id="c"&gt;&lt;query id="q" command="Update" object="eio_activity" data="base64(gzip(xml))" format="xml"
///     compression="gzip" encoding="base64" authkey="…"/&gt;&lt;/communication&gt;
/// </code>
/// Answer (the client reads the first child of &lt;communication&gt;, DBBrarovel.cs:101-160):
/// <code>
/// &lt;communication id="c"&gt;&lt;answer id="q" command=… object=… status="ok" from=… perpage=… count=… total=…
///     data="base64(gzip(&lt;object&gt;&lt;item id hash&gt;…&lt;/item&gt;…&lt;/object&gt;))" compression="gzip" encoding="base64" format="xml"/&gt;&lt;/communication&gt;
/// </code>
/// GetIdList items carry only id and hash; GetList items carry the row's columns too. The Update answer
/// has no data attribute (the client would add returned rows to the table it uploads).
/// A table with no file in the data folder answers as a table with no rows.
/// Errors (bad query, broken data file) answer a 4xx/5xx status with a plain-text body: the client's
/// HttpWebRequest throws on it and PostQuery raises its error -13 (DBBrarovel.cs:424-427).
/// POST /activity (the client's ping after uploading an order activity, DBBrarovel.cs:282) answers "OK".
/// GET /update/&lt;file&gt; serves the data folder's update/&lt;file&gt; (the update bar's UpdateURL, VM_Application.Update.cs).
/// </summary>
public static class XmlPogSync
{
    public const string SyncPath = "/external/xmlpogsync";
    public const string ActivityPath = "/activity";

    public static IEndpointRouteBuilder MapXmlPogSync(this IEndpointRouteBuilder app)
    {
        app.MapPost(SyncPath, HandleQuery);
        app.MapPost(ActivityPath, (ILoggerFactory logs) =>
        {
            logs.CreateLogger("XmlPogSync").LogInformation("activity ping");
            return Results.Text("OK", "text/plain; charset=utf-8");
        });
        app.MapGet("/update/{file}", (string file, TableStore store) =>
            File.Exists(Path.Combine(store.Folder, "update", file)) ? Results.File(Path.Combine(store.Folder, "update", file)) : Results.NotFound());
        return app;
    }

    static async Task HandleQuery(HttpContext context, TableStore store, ILoggerFactory logs)
    {
        var log = logs.CreateLogger("XmlPogSync");
        int status = 200;
        string contentType = "text/xml; charset=utf-8", body;
        try
        {
            string form;
            using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
                form = await reader.ReadToEndAsync(context.RequestAborted);
            body = Answer(store, FormField(form, "query"), out var summary);
            log.LogInformation("{Summary}", summary);
        }
        catch (SyncError e)
        {
            (status, contentType, body) = (e.Status, "text/plain; charset=utf-8", "ERROR " + e.Message);
            log.LogWarning("{Status} {Message}", e.Status, e.Message);
        }
        catch (DataFileException e)
        {
            (status, contentType, body) = (500, "text/plain; charset=utf-8", "ERROR data file: " + e.Message);
            log.LogError("data file: {Message}", e.Message);
        }
        context.Response.StatusCode = status;
        context.Response.ContentType = contentType;
        await context.Response.WriteAsync(body, Encoding.UTF8, context.RequestAborted);
    }

    /// <summary>The value of one field of an application/x-www-form-urlencoded body.</summary>
    public static string? FormField(string form, string name)
    {
        foreach (var pair in form.Split('&'))
        {
            int eq = pair.IndexOf('=');
            var key = WebUtility.UrlDecode(eq < 0 ? pair : pair[..eq]);
            if (key == name)
                return eq < 0 ? "" : WebUtility.UrlDecode(pair[(eq + 1)..]);
        }
        return null;
    }

    /// <summary>Answers one query document; throws SyncError / DataFileException for error answers.</summary>
    public static string Answer(TableStore store, string? queryXml, out string summary)
    {
        if (string.IsNullOrWhiteSpace(queryXml))
            throw new SyncError(400, "no 'query' form field");
        XDocument doc;
        try { doc = XDocument.Parse(queryXml); }
        catch (XmlException e) { throw new SyncError(400, "query is not well-formed XML: " + e.Message); }

        var communication = doc.Root is { Name.LocalName: "communication" } root ? root
            : throw new SyncError(400, "query root is not <communication>");
        var query = communication.Element("query") ?? throw new SyncError(400, "no <query> in <communication>");
        var command = (string?)query.Attribute("command") ?? "";
        var table = (string?)query.Attribute("object") ?? "";
        if (!TableStore.IsValidName(table))
            throw new SyncError(400, $"object '{table}' is not a table name");

        var answer = new XElement("answer");
        if (query.Attribute("id") is { } queryId) answer.Add(new XAttribute("id", queryId.Value));
        answer.Add(new XAttribute("command", command), new XAttribute("object", table), new XAttribute("status", "ok"));
        bool gzip = string.Equals((string?)query.Attribute("compression"), "gzip", StringComparison.OrdinalIgnoreCase);

        if (command.Equals("GetList", StringComparison.OrdinalIgnoreCase) || command.Equals("GetIdList", StringComparison.OrdinalIgnoreCase))
        {
            bool idsOnly = command.Equals("GetIdList", StringComparison.OrdinalIgnoreCase);
            int from = Math.Max(0, IntAttribute(query, "from"));
            int perpage = IntAttribute(query, "perpage");
            var filter = SyncFilter.Parse(query.Element("arguments"));

            var matching = store.Read(table).Where(r => filter.Matches(table, r)).ToList();
            var page = matching.Skip(from).Take(perpage > 0 ? perpage : int.MaxValue).ToList();

            var rows = new XElement(table, page.Select(r => idsOnly
                ? new XElement("item", new XAttribute("id", r.Id), new XAttribute("hash", r.Hash))
                : new XElement("item",
                    new XAttribute("id", r.Id), new XAttribute("hash", r.Hash),
                    r.Item.Attributes().Where(a => a.Name != "id" && a.Name != "hash").Select(a => new XAttribute(a)),
                    r.Item.Elements().Select(e => new XElement(e)))));
            var payload = Encoding.UTF8.GetBytes(Declaration + rows.ToString(SaveOptions.DisableFormatting));

            answer.Add(new XAttribute("from", from), new XAttribute("perpage", perpage),
                new XAttribute("count", page.Count), new XAttribute("total", matching.Count),
                new XAttribute("data", Convert.ToBase64String(gzip ? Gzip(payload) : payload)),
                new XAttribute("compression", gzip ? "gzip" : "none"),
                new XAttribute("encoding", "base64"), new XAttribute("format", "xml"));
            summary = $"{command} {table} where {filter} from={from} perpage={perpage}: {page.Count} of {matching.Count} rows";
        }
        else if (command.Equals("Update", StringComparison.OrdinalIgnoreCase))
        {
            var items = DecodeUpdateData(query, table);
            var result = store.Upsert(table, items);
            summary = $"Update {table}: {result.Inserted} inserted, {result.Replaced} replaced";
        }
        else
        {
            throw new SyncError(400, $"unknown command '{command}' (GetList, GetIdList and Update are served)");
        }

        var reply = new XElement("communication");
        if (communication.Attribute("id") is { } comId) reply.Add(new XAttribute("id", comId.Value));
        reply.Add(answer);
        return Declaration + reply.ToString(SaveOptions.DisableFormatting);
    }

    const string Declaration = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

    static int IntAttribute(XElement query, string name)
    {
        var text = (string?)query.Attribute(name);
        if (string.IsNullOrWhiteSpace(text)) return 0;
        return int.TryParse(text.Trim(), out var n) ? n : throw new SyncError(400, $"{name}=\"{text}\" is not a number");
    }

    /// <summary>Update's data: base64 (the client's only form) of gzip (compression="gzip")
    /// of <c>&lt;table&gt;&lt;item id=…&gt;&lt;column&gt;value&lt;/column&gt;…&lt;/item&gt;…&lt;/table&gt;</c> (DBBrarovel.cs:207-251).</summary>
    static List<XElement> DecodeUpdateData(XElement query, string table)
    {
        var data = (string?)query.Attribute("data") ?? throw new SyncError(400, "Update without a data attribute");
        byte[] bytes;
        try { bytes = Convert.FromBase64String(data); }
        catch (FormatException) { throw new SyncError(400, "Update data is not base64"); }
        if (string.Equals((string?)query.Attribute("compression"), "gzip", StringComparison.OrdinalIgnoreCase))
        {
            try { bytes = Gunzip(bytes); }
            catch (InvalidDataException) { throw new SyncError(400, "Update data is not gzip"); }
        }
        XDocument rows;
        try { rows = XDocument.Parse(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'), LoadOptions.PreserveWhitespace); }
        catch (XmlException e) { throw new SyncError(400, "Update data is not well-formed XML: " + e.Message); }
        var items = rows.Root!.Elements("item").ToList();
        if (items.Count == 0 && rows.Root.Elements().Any())
            throw new SyncError(400, $"Update data for {table} holds no <item> rows");
        return items;
    }

    static byte[] Gzip(byte[] bytes)
    {
        using var output = new MemoryStream();
        using (var zip = new GZipStream(output, CompressionLevel.Optimal, leaveOpen: true))
            zip.Write(bytes);
        return output.ToArray();
    }

    static byte[] Gunzip(byte[] bytes)
    {
        using var input = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress);
        using var output = new MemoryStream();
        input.CopyTo(output);
        return output.ToArray();
    }
}

/// <summary>A query the stand-in refuses; Status is the HTTP status of the error answer.</summary>
public sealed class SyncError(int status, string message) : Exception(message)
{
    public int Status { get; } = status;
}
