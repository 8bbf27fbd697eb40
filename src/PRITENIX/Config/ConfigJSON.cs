using System.Text.Json.Serialization;

namespace PRITENIX.Config
{
    public class ConfigJSON
    {
        public bool LOG_Enabled { get; set; }

        /// <summary>
        /// Stored in JSON as the member name rather than a number. A missing key keeps
        /// ABOServer_LIVE.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public OS_LandaTor_Dalteto.G.Prostredi Prostredi { get; set; } = OS_LandaTor_Dalteto.G.Prostredi.ABOServer_LIVE;

        /// <summary>Adresa XML synchronizačního serveru; prázdná = adresa daná prostředím</summary>
        public string WebServerURL { get; set; }

        /// <summary>Adresa, ze které se stahuje nová verze aplikace</summary>
        public string UpdateURL { get; set; }

        /// <summary>Adresa SignalR HUBu (GC.Config.HUB_URL); prázdná = HUB se nepřipojuje</summary>
        public string HUB_URL { get; set; }
    }
}
