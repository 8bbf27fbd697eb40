// Stands in for the distributor's XML sync server (a replacement for tests and local runs):
// the tables it serves, kept in the data folder as one <table>.xml file per table.
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace EvraDorServer;

/// <summary>
/// Data folder layout: <c>&lt;folder&gt;/&lt;table&gt;.xml</c>, the same shape the client posts with
/// <c>Update</c> and reads back inside a <c>GetList</c> answer:
/// <code>
/// &lt;eis_product&gt;
///   &lt;item id="7"&gt;&lt;eis_productid&gt;7&lt;/eis_productid&gt;&lt;name&gt;Fungicid X&lt;/name&gt;&lt;price&gt;12.50&lt;/price&gt;&lt;/item&gt;
/// &lt;/eis_product&gt;
/// </code>
/// A row's id is its <c>id</c> attribute, else the value of its primary-key element
/// (<c>&lt;table&gt;id</c>, <c>sysfilesId</c> for sysfiles). The child element names are served as they
/// are, so they must be the names the client's POG class files know for that table.
/// A table with no file has no rows (Update makes its file); files are re-read when they change on disk.
/// </summary>
public sealed class TableStore(string folder)
{
    readonly Lock gate = new();
    readonly Dictionary<string, (DateTime Stamp, long Length, IReadOnlyList<SyncRow> Rows)> cache = new(StringComparer.Ordinal);

    public string Folder { get; } = folder;

    public static bool IsValidName(string table) => Regex.IsMatch(table, "^[A-Za-z0-9_]+$");

    /// <summary>The client's DBBrarovelPrimaryKeyName (src/OS_LandaTor_Dalteto/Synchronizator/PogTableInfo.cs:883).</summary>
    public static string PrimaryKeyName(string table) => table == "sysfiles" ? "sysfilesId" : table + "id";

    public string PathOf(string table) => Path.Combine(Folder, table + ".xml");

    /// <summary>All rows of a table, in file order.</summary>
    public IReadOnlyList<SyncRow> Read(string table)
    {
        lock (gate)
        {
            var file = new FileInfo(PathOf(table));
            if (!file.Exists)
                return [];
            var (stamp, length) = (file.LastWriteTimeUtc, file.Length); // taken before reading: a later edit reloads
            if (cache.TryGetValue(table, out var hit) && hit.Stamp == stamp && hit.Length == length)
                return hit.Rows;
            var root = LoadRoot(table);
            var rows = IndexRows(table, root).Select(r => new SyncRow(r.Id, r.Item, RowHash(r.Item))).ToList();
            cache[table] = (stamp, length, rows);
            return rows;
        }
    }

    /// <summary>Inserts or replaces (by id) the posted rows and writes the table file.</summary>
    public UpdateResult Upsert(string table, IEnumerable<XElement> items)
    {
        lock (gate)
        {
            var root = LoadRoot(table);
            var existing = IndexRows(table, root);
            var byId = existing.ToDictionary(r => r.Id, r => r.Item, StringComparer.Ordinal);
            var idOf = existing.ToDictionary(r => r.Item, r => r.Id);
            var added = new List<string>();
            var posted = items.ToList();
            // New ids go past every id already stored or given in this batch, so none collides.
            long maxId = byId.Keys.Concat(posted.Select(i => RowId(table, i) ?? ""))
                .Select(k => long.TryParse(k, out var n) ? n : 0).DefaultIfEmpty(0).Max();
            int inserted = 0, replaced = 0;

            foreach (var item in posted)
            {
                var row = new XElement("item", item.Elements().Select(e => new XElement(e)));
                var id = RowId(table, item);
                if (id is null)
                {
                    id = (++maxId).ToString();
                    var pk = FindColumn(row, PrimaryKeyName(table), exactOnly: true);
                    if (pk is null) row.AddFirst(new XElement(PrimaryKeyName(table), id));
                    else pk.Value = id;
                }
                row.Add(new XAttribute("id", id));
                row.Add(item.Attributes().Where(a => a.Name != "id" && a.Name != "hash").Select(a => new XAttribute(a)));

                if (byId.ContainsKey(id)) replaced++;
                else { added.Add(id); inserted++; }
                byId[id] = row;
            }
            // A replaced row keeps its place, new rows go last (one ReplaceNodes: ReplaceWith is linear per call).
            root.ReplaceNodes(root.Nodes()
                .Select(n => n is XElement e && idOf.TryGetValue(e, out var id) ? byId[id] : n)
                .Concat(added.Select(id => byId[id])).ToList());

            Save(table, root);
            cache.Remove(table);
            return new UpdateResult(inserted, replaced);
        }
    }

    /// <summary>
    /// Row hash: the client's Functions.DataRowToMD5 (src/OS_LandaTor_Dalteto/Synchronizator/Functions.cs:11-31) applied to the
    /// row as served: "|" + value for every column element in order, MD5, lowercase hex (32 chars, fits the
    /// client's evidiomd5 varchar(32)). One deliberate difference: the text is UTF-8 encoded, where the
    /// client's StringToMD5 uses ASCII (every non-ASCII letter becomes '?', so an edit of "č" to "ř" would
    /// keep the hash and the client would never fetch it). For ASCII-only rows both give the same digest.
    /// </summary>
    public static string RowHash(XElement item)
    {
        var text = new StringBuilder();
        foreach (var column in item.Elements())
            text.Append('|').Append(column.Value);
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text.ToString())));
    }

    /// <summary>id attribute, else the primary-key element's value; null when neither is set.</summary>
    public static string? RowId(string table, XElement item)
    {
        var id = (string?)item.Attribute("id");
        if (!string.IsNullOrWhiteSpace(id)) return id.Trim();
        var pk = FindColumn(item, PrimaryKeyName(table), exactOnly: true)?.Value;
        return string.IsNullOrWhiteSpace(pk) ? null : pk.Trim();
    }

    /// <summary>
    /// Finds the column element an argument's attribute names. Matching follows the client's own
    /// column-to-POG-name rule (PogFiles.cs:234-263): same name ignoring case, else name + "id",
    /// else name without a trailing "id".
    /// </summary>
    public static XElement? FindColumn(XElement item, string name, bool exactOnly = false)
    {
        XElement? Named(string n) => item.Elements().FirstOrDefault(e => string.Equals(e.Name.LocalName, n, StringComparison.OrdinalIgnoreCase));
        var found = Named(name);
        if (found is not null || exactOnly) return found;
        found = Named(name + "id");
        if (found is null && name.Length > 2 && name.EndsWith("id", StringComparison.OrdinalIgnoreCase))
            found = Named(name[..^2]);
        return found;
    }

    XElement LoadRoot(string table)
    {
        if (!File.Exists(PathOf(table)))
            return new XElement(table);
        XDocument doc;
        try
        {
            doc = XDocument.Load(PathOf(table), LoadOptions.PreserveWhitespace);
        }
        catch (XmlException e)
        {
            throw new DataFileException($"{table}.xml is not well-formed XML: {e.Message}");
        }
        var root = doc.Root ?? throw new DataFileException($"{table}.xml has no root element");
        // Drop the layout whitespace between rows and between columns; values keep theirs.
        // (ReplaceNodes, not XNode.Remove: Remove walks the sibling list, quadratic on big tables.)
        static bool Layout(XNode node) => node is XText text && string.IsNullOrWhiteSpace(text.Value);
        foreach (var parent in root.Elements("item").Where(i => i.Nodes().Any(Layout)).ToList().Append(root))
            parent.ReplaceNodes(parent.Nodes().Where(n => !Layout(n)).ToList());
        return root;
    }

    static List<(string Id, XElement Item)> IndexRows(string table, XElement root)
    {
        var rows = new List<(string, XElement)>();
        var seen = new HashSet<string>(StringComparer.Ordinal);
        int n = 0;
        foreach (var element in root.Elements())
        {
            n++;
            if (element.Name != "item")
                throw new DataFileException($"{table}.xml: element #{n} is <{element.Name}>, expected <item>");
            var id = RowId(table, element)
                ?? throw new DataFileException($"{table}.xml: item #{n} has neither an id attribute nor a <{PrimaryKeyName(table)}> value");
            if (!seen.Add(id))
                throw new DataFileException($"{table}.xml: id {id} appears twice");
            rows.Add((id, element));
        }
        return rows;
    }

    void Save(string table, XElement root)
    {
        var path = PathOf(table);
        var temp = path + ".tmp";
        var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, IndentChars = "  " };
        using (var writer = XmlWriter.Create(temp, settings))
            new XDocument(new XDeclaration("1.0", "UTF-8", null), root).Save(writer);
        File.Move(temp, path, overwrite: true);
    }
}

/// <summary>One stored row: its id, its &lt;item&gt; element and the hash served for it.</summary>
public sealed record SyncRow(string Id, XElement Item, string Hash);

public sealed record UpdateResult(int Inserted, int Replaced);

/// <summary>A table file that cannot be served as it is.</summary>
public sealed class DataFileException(string message) : Exception(message);
