using EvraDor.Synchronizator.Classes;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using PRITENIX.Config;
using System.IO;

namespace EvraDor
{
    /// <summary>
    /// Start aplikace bez WPF: prostředí a adresy z appsettings.json, složka dat, klíče a lokální databáze.
    /// </summary>
    public static class AppStart
    {
        public const string csResetDatabases = "-resetdatabases";

        /// <summary>
        /// Vrací false, pokud se databáze nepodařilo otevřít nebo ověřit.
        /// </summary>
        public static bool Init(string[] args)
        {
            SC.InicializaceKonstant(CFG.JSON.Prostredi);
            if (!string.IsNullOrEmpty(CFG.JSON.WebServerURL))
                SG.OS_Konfigurace.WebServerURL = CFG.JSON.WebServerURL;
            PRITENIX.Log.L.Set_FilePathName(Path.Combine(SG.OS_Konfigurace.getAppDataDirectory(), "logs"));
            SC.InicializaceAdresaru(args.Contains(csResetDatabases));

            SecurityNew.READ_JSON_App_Data();
            SecurityNew.Init(true);
            return DB.init() && SG.init(SE.ValidateExecute.STATIC_TABLE_DB__ALL_NOT_ROAMING);
        }
    }
}
