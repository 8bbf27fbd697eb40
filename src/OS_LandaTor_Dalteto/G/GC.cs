using PRITENIX.Config;

namespace OS_LandaTor_Dalteto.G
{
    /// <summary>
    /// Konfigurace aplikace načtená z nastavení (appsettings.json, PRITENIX.Config.CFG.JSON).
    /// Pozor: vedle "using OS_LandaTor_Dalteto.G;" a uvnitř tohoto namespace je třeba psát System.GC.
    /// </summary>
    public static class GC
    {
        /// <summary>
        /// HUB_URL is expression-bodied, so every read goes to CFG.JSON again and nothing is
        /// cached.
        /// </summary>
        public static class Config
        {
            /// <summary>Adresa SignalR HUBu (HUB_Instance.HUB_Start)</summary>
            public static string HUB_URL => CFG.JSON.HUB_URL;
        }
    }
}
