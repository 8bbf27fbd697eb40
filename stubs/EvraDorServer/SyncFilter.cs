// Stands in for the distributor's XML sync server (a replacement for tests and local runs):
// the <arguments> filter of a GetList / GetIdList query.
using System.Globalization;
using System.Xml.Linq;

namespace EvraDorServer;

/// <summary>
/// The client's Param/Filter/Condition (src/OS_LandaTor_Dalteto/Synchronizator/Param.cs:44-60,
/// src/OS_LandaTor_Dalteto/Synchronizator/Filter.cs:40-52, Condition.cs:58-77) write
/// <c>&lt;arguments&gt;&lt;argument attribute="col" comparator="=" value="v"/&gt;…&lt;argument attribute="OR"/&gt;…&lt;/arguments&gt;</c>:
/// the conditions of one Filter are ANDed, and Filters are separated by an
/// <c>attribute="OR"</c> argument. Comparators: = &lt;&gt; &lt; &gt; IN (Condition.GetOperator's).
/// An IN value is the client's ListStringToStringIN form, "(1,2,3)" or "('a','b')" with '' for a quote.
/// Attribute "id" means the row id; other names find a column as TableStore.FindColumn does; a row
/// without that column has the value "". Values compare as numbers when both sides are numbers
/// (invariant culture), else as text ignoring case.
/// </summary>
public sealed class SyncFilter
{
    readonly List<List<Condition>> groups;

    SyncFilter(List<List<Condition>> groups) => this.groups = groups;

    public static SyncFilter Parse(XElement? arguments)
    {
        var groups = new List<List<Condition>> { new() };
        foreach (var argument in arguments?.Elements("argument") ?? [])
        {
            var attribute = ((string?)argument.Attribute("attribute"))?.Trim() ?? "";
            var comparator = (string?)argument.Attribute("comparator");
            if (attribute.Equals("OR", StringComparison.OrdinalIgnoreCase) && comparator is null)
            {
                groups.Add([]);
                continue;
            }
            if (attribute.Length == 0)
                throw new SyncError(400, "an <argument> has no attribute");
            groups[^1].Add(Condition.Create(attribute, comparator ?? "=", (string?)argument.Attribute("value") ?? ""));
        }
        groups.RemoveAll(g => g.Count == 0);
        return new SyncFilter(groups);
    }

    public bool Matches(string table, SyncRow row) =>
        groups.Count == 0 || groups.Any(g => g.All(c => c.Matches(ValueOf(table, row, c.Attribute))));

    public override string ToString() =>
        groups.Count == 0 ? "all" : string.Join(" OR ", groups.Select(g => "(" + string.Join(" AND ", g) + ")"));

    static string ValueOf(string table, SyncRow row, string attribute)
    {
        if (attribute.Equals("id", StringComparison.OrdinalIgnoreCase))
            return row.Id;
        var column = TableStore.FindColumn(row.Item, attribute);
        if (column is not null)
            return column.Value;
        return attribute.Equals(TableStore.PrimaryKeyName(table), StringComparison.OrdinalIgnoreCase) ? row.Id : "";
    }

    static bool TryNumber(string s, out decimal d) =>
        decimal.TryParse(s.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite,
            CultureInfo.InvariantCulture, out d);

    static int Compare(string a, string b) =>
        TryNumber(a, out var x) && TryNumber(b, out var y) ? x.CompareTo(y) : string.Compare(a, b, StringComparison.OrdinalIgnoreCase);

    sealed class Condition
    {
        public required string Attribute { get; init; }
        public required string Op { get; init; }
        public required string Value { get; init; }
        HashSet<string> texts = [];
        HashSet<decimal> numbers = [];

        public static Condition Create(string attribute, string comparator, string value)
        {
            var op = comparator.Trim().ToUpperInvariant();
            if (op is not ("=" or "<>" or "<" or ">" or "IN"))
                throw new SyncError(400, $"unknown comparator '{comparator}' for attribute '{attribute}'");
            var condition = new Condition { Attribute = attribute, Op = op, Value = value };
            if (op == "IN")
            {
                condition.texts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var item in SplitList(value))
                {
                    condition.texts.Add(item);
                    if (TryNumber(item, out var d)) condition.numbers.Add(d);
                }
            }
            return condition;
        }

        public bool Matches(string actual) => Op switch
        {
            "=" => Compare(actual, Value) == 0,
            "<>" => Compare(actual, Value) != 0,
            "<" => Compare(actual, Value) < 0,
            ">" => Compare(actual, Value) > 0,
            _ => InList(actual),
        };

        bool InList(string actual) =>
            texts.Contains(actual.Trim()) || (TryNumber(actual, out var d) && numbers.Contains(d));

        /// <summary>"(1,2)" / "('a','b''c')" / "1,2" → items.</summary>
        static List<string> SplitList(string value)
        {
            var s = value.Trim();
            if (s.StartsWith('(') && s.EndsWith(')')) s = s[1..^1];
            var items = new List<string>();
            var current = new System.Text.StringBuilder();
            bool quoted = false, wasQuoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted)
                {
                    if (c == '\'' && i + 1 < s.Length && s[i + 1] == '\'') { current.Append('\''); i++; }
                    else if (c == '\'') quoted = false;
                    else current.Append(c);
                }
                else if (c == '\'') { quoted = true; wasQuoted = true; current.Clear(); }
                else if (c == ',') { items.Add(wasQuoted ? current.ToString() : current.ToString().Trim()); current.Clear(); wasQuoted = false; }
                else if (!wasQuoted) current.Append(c);
            }
            if (s.Length > 0) items.Add(wasQuoted ? current.ToString() : current.ToString().Trim());
            return items;
        }

        public override string ToString() => $"{Attribute} {Op} {Value}";
    }
}
