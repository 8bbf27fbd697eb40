using System;
using System.IO;
using System.Windows;
using EvraDor.E;
using EvraDor.Synchronizator.Classes;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    /// <summary>
    /// Holds the synchronizer settings and resolves the app data folder and application root paths.
    /// Both paths are cached after their first resolution.
    /// </summary>
    public class OS_Config
    {
        private bool bAppDataDirectoryExists;
        private string ApplicationRoot = "";

        /// <summary>
        /// APP CENTER APP CODE for authentication
        /// </summary>
        public string APPCENTER_AppCode { get; set; }


        /// <summary>
        /// APPCENTER Logic  CODE for authentication
        /// </summary>
        public string APPCENTER_AppExit { get; set; }


        /// <summary>
        /// APPCENTER Logic  CODE for authentication
        /// </summary>
        public string APPCENTER_AppStartHour { get; set; }


        /// <summary>
        /// APPCENTER Logic  CODE for authentication
        /// </summary>
        public string APPCENTER_AppMode { get; set; }


         /// <summary>
        /// APPCENTER Extid_TEST Logic CODE for authentication
        /// </summary>
        public string CUSTOMER_ADMIN_EXTID { get; set; }



        /// <summary>
        /// APPCENTER CATEGORY
        /// PUba IND
        /// </summary>
        public string APPCENTER_AppCompany { get; set; }
        /// <summary> 
        /// Zadana domena serveru nebo host
        /// </summary>
        public string WebServerURL { get; set; }
        /// <summary> 
        /// nazev PUBLIC databaze  (Evidu.db)
        /// </summary>
        public OS_DBConfig Public { get; set; }

        /// <summary> 
        /// naze PRIVATE databaze (AWS.db)
        /// </summary>
        public OS_DBConfig Private { get; set; }



        /// <summary> 
        /// nazev Synchronizace databaze  (AS.db)
        /// tato databaze obsahuje kopii public a private a nevznikla by nutnost se k nim vracet.
        /// DEPRECATED
        /// </summary>
        public OS_DBConfig Sync { get; set; }

        /// <summary> 
        /// nazev Synchronizace individualni databaze pro uzivatele  AS.001.db
        /// tato databaze obsahuje kopii public a  zakazniky private pro uzivatele aby se nezacyklil v nakupu.
        /// </summary>
        public OS_DBConfig Sync_Individual { get; set; }


        /// <summary> 
        /// naze PRIVATE databaze (AWS.test.db)
        /// </summary>
        public OS_DBConfig Private_Individual { get; set; }

  
        /// <summary> 
        /// nazev Pomocna databaze per user AWSI.001.db)
        /// Podsouvané nastavení pro konkrétního agenta
        /// </summary>
        public OS_DBConfig Local_Individual { get; set; }

      


        /// <summary> 
        /// nazev Pomocna databaze  (AWSI.db)
        /// Podsouvané nastavení pro konkrétního agenta
        /// </summary>
        public OS_DBConfig Local { get; set; }

        /// <summary> 
        /// Nazev Derypt souboru
        /// </summary>
        public string KeyFile { get; set; }

        public bool LockDatabases { get; set; }

        /// <summary> 
        /// Slouží pro pamatování typu instalace.
        /// </summary>
        public InstalationType InstallType { get; set; } = InstalationType.Public;



        /// <summary>
        /// Umisteni složky, do ktere se nainstaluje aplikace 
        /// Slozka se bere jako C:/User/AppData/
        /// </summary>
        public string InstallDirectory { get; set; }

        public bool GetImage { get; set; }

        public bool GetPDFInvoice { get; set; }

        /// <summary>
        /// Vraci absolutni cestu pro definovany INSTALL DIRECTORY.
        /// Pokud slozka neexistuje, tak ji vytvori.
        /// </summary>
        /// <returns></returns>
        public string getAppDataDirectory()
        {
            // This is cached after the first call. Later changes to InstallType or
            // InstallDirectory do not affect the returned path.
            if (!string.IsNullOrEmpty(this._getAppDataDirectory))
            {
                return this._getAppDataDirectory;
            }

            string AppDataLocation = "";

            // A Public install uses the per-user LocalApplicationData folder. Any other
            // InstallType uses CommonApplicationData, which all users share.
            if (this.InstallType == InstalationType.Public)
            {
               AppDataLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            }
            else
            {
                AppDataLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            }

            // InstallDirectory is read from SG.OS_Konfigurace, not from this instance's own
            // property.
            this._getAppDataDirectory = Path.Combine(AppDataLocation, EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.InstallDirectory);

            try
            {
                // A new GUID is assigned and written to JSON only when the folder is created here.
                // An existing folder keeps whatever it already holds.
                if (!Directory.Exists(this._getAppDataDirectory))
                {
                    Directory.CreateDirectory(this._getAppDataDirectory);
                    SecurityNew.StaticGuid = Guid.NewGuid();
                    SecurityNew.WRITE_JSON_App_data_universal(Guid.NewGuid());
                    
                }
            }
            catch (Exception e)
            {
                // A failure is only shown to the user. The path stays cached and is returned even
                // if the folder could not be created.
                MessageBox.Show(e.Message);
            }



            return this._getAppDataDirectory;
        }



        /// <summary>
        /// Calling this resolves the app data folder and may create it. KeyFile is taken relative
        /// to that folder.
        /// </summary>
        public string getAppDataIDFile()
        {
            return Path.Combine(this.getAppDataDirectory(), this.KeyFile);
        }



        /// <summary>
        /// Returns absolute path of APP root root catalog(program files)
        /// </summary>
        /// <returns></returns>
        public string GetApplicationRoot()
        {
            // An empty string means the root is not resolved yet. After the first call,
            // AppContext.BaseDirectory is never read again.
            if (this.ApplicationRoot.Length > 0)
            {
                return this.ApplicationRoot;
            }

            this.ApplicationRoot = AppContext.BaseDirectory;

            return this.ApplicationRoot;
        }





        /// <summary>
        /// Empty until getAppDataDirectory resolves the path once.
        /// </summary>
        private string _getAppDataDirectory = string.Empty;


    }
}
