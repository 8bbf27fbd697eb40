/*
 * Runs an in-process ASP.NET Core host with the XmlPogSync endpoints, backed by a TableStore over
 * a temporary folder that WriteTable fills with one XML file per table. QueryLog is the only log
 * provider; it records which queries the server answered, and TakeQueries hands them out and
 * clears them. DisposeAsync stops the host before deleting the folder.
 */
using EvraDorServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Xml.Linq;

namespace EvraDor.Tests
{
    /// <summary>
    /// Náhrada synchronizačního serveru (stubs/EvraDorServer) v procesu testu: 127.0.0.1, volný port, dočasná složka dat.
    /// </summary>
    public sealed class StubServer : IAsyncDisposable
    {
        readonly WebApplication app;
        readonly QueryLog queries;

        public string DataFolder { get; }

        /// <summary>Adresa xmlpogsync, jak ji klient čte z SG.OS_Konfigurace.WebServerURL.</summary>
        public string SyncURL { get; }

        StubServer(WebApplication _app, QueryLog _queries, string _folder, string _url)
        {
            app = _app;
            queries = _queries;
            DataFolder = _folder;
            SyncURL = _url;
        }

        public static async Task<StubServer> StartAsync()
        {
            var folder = Directory.CreateTempSubdirectory("evrador-stub-").FullName;
            var builder = WebApplication.CreateBuilder();
            var queries = new QueryLog();
            builder.Logging.ClearProviders();
            builder.Logging.AddProvider(queries);
            // Port 0 lets the OS choose a free port; the real address is read from app.Urls only
            // after StartAsync has bound it.
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Services.AddSingleton(new TableStore(folder));
            var app = builder.Build();
            app.MapXmlPogSync();
            await app.StartAsync();
            return new StubServer(app, queries, folder, app.Urls.First().TrimEnd('/') + XmlPogSync.SyncPath + "/");
        }

        /// <summary>Zapíše tabulku do složky dat: řádky jako sloupec → hodnota (názvy sloupců z POG).</summary>
        public void WriteTable(string _table, params Dictionary<string, string>[] _rows)
        {
            // The root element is named after the table, and each row is an item whose id
            // attribute comes from the "<table>id" column. Every column, the id included, is also
            // written as a child element, and saving replaces the whole file.
            new XElement(_table, _rows.Select(r => new XElement("item",
                new XAttribute("id", r[_table + "id"]),
                r.Select(c => new XElement(c.Key, c.Value))))).Save(Path.Combine(DataFolder, _table + ".xml"));
        }

        /// <summary>Dotazy, které server od posledního volání obsloužil: "příkaz tabulka" (např. "GetIdList eis_unit").</summary>
        public List<string> TakeQueries()
        {
            // Locks the same list that Log locks, because logging runs on server threads while the
            // test reads.
            lock (queries.Lines)
            {
                var taken = queries.Lines.ToList();
                queries.Lines.Clear();
                return taken;
            }
        }

        public async ValueTask DisposeAsync()
        {
            await app.StopAsync();
            await app.DisposeAsync();
            Directory.Delete(DataFolder, true);
        }
    }

    /// <summary>Zaznamenává souhrny dotazů, které náhrada serveru zapisuje do logu (kategorie XmlPogSync).</summary>
    sealed class QueryLog : ILoggerProvider, ILogger
    {
        public readonly List<string> Lines = new List<string>();

        /// <summary>
        /// Only the XmlPogSync category is recorded; every other category gets a logger that
        /// discards its output.
        /// </summary>
        public ILogger CreateLogger(string _category) => _category == "XmlPogSync" ? this : Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
        public IDisposable BeginScope<TState>(TState _state) where TState : notnull => null;
        public bool IsEnabled(LogLevel _level) => _level >= LogLevel.Information;
        public void Log<TState>(LogLevel _level, EventId _id, TState _state, Exception _exception, Func<TState, Exception, string> _formatter)
        {
            var words = _formatter(_state, _exception).Split(' ');
            // Only messages whose first word starts with Get and that have a second word are kept,
            // as those two words, for example "GetList eis_warehouse".
            if (words.Length > 1 && words[0].StartsWith("Get"))
                lock (Lines) Lines.Add(words[0] + " " + words[1]);
        }
        public void Dispose() { }
    }
}
