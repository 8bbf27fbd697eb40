/*
 * Loads application settings lazily from the JSON file beside the program, falling back to
 * defaults.
 */
using System.IO;
using System.Text.Json;

namespace PRITENIX.Config
{
    /// <summary>
    /// Načte nastavení aplikace z appsettings.json vedle programu.
    /// </summary>
    public static class CFG
    {
        public const string FileName = "appsettings.json";

        static ConfigJSON _json;
        public static ConfigJSON JSON
        {
            get => _json ??= Load(Path.Combine(AppContext.BaseDirectory, FileName));
            set => _json = value;
        }

        public static ConfigJSON Load(string path)
        {
            if (!File.Exists(path))
                return new ConfigJSON();
            // A missing file or a literal JSON null gives default settings; malformed JSON throws
            // JsonException.
            return JsonSerializer.Deserialize<ConfigJSON>(File.ReadAllText(path)) ?? new ConfigJSON();
        }
    }
}
