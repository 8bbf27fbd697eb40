/*
 * Chooses per-environment application settings, prepares the app data directory and its database
 * files, and supplies a small bindable property bag plus two plain data shapes.
 * SC.InicializaceKonstant has to run first: it stores a new OS_Config in SG.OS_Konfigurace, and
 * InicializaceAdresaru and every helper below read their paths from that object.
 * InicializaceAdresaru seeds an empty app data directory, stops when the public database cannot be
 * opened for read/write, and ends by deleting or marking the private, public and sync database
 * files. GenericObject keeps GenericProperty items in an ObservableCollection, and each
 * GenericProperty raises PropertyChanged only when its name or value really changes.
 */
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using EvraDor;
using EvraDor.Synchronizator.Classes;
using System;
using System.Linq;
using System.Windows;
using System.Management;
using System.Security.Cryptography;
using System.IO;
using PRITENIX.Log;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using OS_LandaTor_Dalteto.G;
using PRITENIX;

namespace EvraDor.Synchronizator.Classes
{
    /// <summary>
    /// Object that as an <see cref="ObservableCollection{T}"/> of <see cref="GenericProperty"/> objects.
    /// </summary>
    public class GenericObject
    {
        #region Data Members

        /// <summary>
        /// The collection instance is created once and never replaced, so handlers attached to its
        /// CollectionChanged event stay attached for the object's whole life; only its contents
        /// change.
        /// </summary>
        readonly ObservableCollection<GenericProperty> m_properties = new ObservableCollection<GenericProperty>();

        #endregion // Data Members

        #region Constructors

        /// <summary>
        /// The params form allows a call with no arguments, which leaves an empty collection; names
        /// are not checked, so two properties with the same name can both be added.
        /// </summary>
        public GenericObject(params GenericProperty[] properties)
        {
            // Items are added in argument order, so Properties keeps the caller's ordering.
            foreach (var prop in properties)
                Properties.Add(prop);
        }

        #endregion // Constructors

        #region Public Members

        /// <summary>
        /// Gets the object's collection of properties.
        /// </summary>
        public ObservableCollection<GenericProperty> Properties { get { return m_properties; } }

        #endregion // Public Members
    }

    /// <summary>
    /// Object visible through the <see cref="GenericObject.Properties"/> ObservableCollection.
    /// </summary>
    public class GenericProperty : INotifyPropertyChanged
    {
        private string m_name;
        private object m_value;

        /// <summary>
        /// Both values go through the setters, so the same equality checks apply here: a null name
        /// or null value matches the null default and raises nothing.
        /// </summary>
        public GenericProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name
        {
            get { return m_name; }
            // The setter is private, so the name can only be set by the constructor and stays
            // fixed for the object's lifetime.
            private set
            {
                // Ordinal comparison is case-sensitive, so renaming "Key" to "key" counts as a
                // change and raises the event.
                if (string.Equals(m_name, value, StringComparison.Ordinal))
                    return;

                m_name = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        public object Value
        {
            get { return m_value; }
            set
            {
                // object.Equals copes with nulls and uses the stored value's own Equals, so a
                // boxed int 5 replaced by another boxed int 5 raises nothing, while an int 5
                // replaced by a long 5 is unequal and does raise the event.
                if (object.Equals(m_value, value))
                    return;

                m_value = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Value)));
            }
        }


        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate into a local first means a handler removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler Handler = PropertyChanged;
            if (Handler != null)
            {
                Handler(this, eventArgs);
            }
        }
    }

    /// <summary>
    /// Plain data shape with two Guid properties, i and s, and a key version v; it has no behaviour
    /// of its own.
    /// </summary>
    public class JSON_App_Data
    {
        public Guid i { get; set; }
        public Guid s { get; set; }
        public E.KeyVersion v { get; set; }
    }
    /// <summary>
    /// Plain data shape that pairs a key string with an ID and a key version; it has no behaviour
    /// of its own.
    /// </summary>
    public class key_data
    {
        public string Key { get; set; }
        public Guid ID { get; set; }
        public E.KeyVersion KeyVersion { get; set; }
    }

    /// <summary>
    /// Static holder for file and directory names and for the two setup steps, InicializaceKonstant
    /// and InicializaceAdresaru, which must be called in that order.
    /// </summary>
    public static class SC//DBConsts
    {
        public const string csPublicBkpDBName = "232.ver";
        public const string csIconName = "LandaTorOS.ico";
        public const string csRunAppScriptName = "run.ps1";
        public const string csForceUpdateLock = "forceupdate.lock";

        /// <summary>
        /// Directory names that the environment cases below copy into InstallDirectory; the debug
        /// directory name keeps debug cases apart from the live LandaTorDalteto name.
        /// </summary>
        private const string csGARRANIA__DirectoryLIVE = "GARRANIA";
        private const string csGARRANIA__DirectoryTEST = "GARRANIA-devel-test";
        private const string csDirectoryLIVE = "LandaTorDalteto";
        private const string csDirectoryDEBUG = "LandaTorDalteto-debug";

        /// <summary>
        /// Unprefixed database file names, used only by the GARRANIA_PRODUKCE, ABOServer_LIVE and
        /// debug_MMU_LIVE cases; the other cases write their TEST_ or DEVEL_ names as literals.
        /// </summary>
        private const string csPrivateDBName = "private.db";
        private const string csLocalDBName = "local.db";
        private const string csPublicDBName = "public.db";
        private const string csSyncDBName = "sync.db";

        public const string csTESTPrefix = "TEST_";
        public const string csDEVELPrefix = "DEVEL_";

        private const Boolean bAddUserExtIDToName = true;

        /// <summary>
        /// Builds a fresh OS_Config for the given environment and assigns it to SG.OS_Konfigurace.
        /// A second call replaces the whole object, so any value written into it later, such as the
        /// DBPassword values set by xSecurity.Init, has to be written again afterwards. Every known
        /// case returns true and an unknown one throws, so this method never returns false.
        /// </summary>
        public static Boolean InicializaceKonstant(OS_LandaTor_Dalteto.G.Prostredi _configType)
        {
            switch (_configType)
            {
                // Both devel environments fall through to one shared configuration.
                case OS_LandaTor_Dalteto.G.Prostredi.SYROREN_DEVEL:
                case OS_LandaTor_Dalteto.G.Prostredi.SYROREN_MMU_DEVEL:
                    // Every configuration lists each database twice: once plain and once as an
                    // "_Individual" entry built from the same file name with true as the second
                    // argument.
                    SG.OS_Konfigurace = new OS_Config
                    {
                        WebServerURL = "http://demo-a.example/external/xmlpogsync/",
                        Public = new OS_DBConfig("DEVEL_public.db"),
                        Private = new OS_DBConfig("DEVEL_private.db"),
                        Sync = new OS_DBConfig("DEVEL_sync.db"),
                        Private_Individual = new OS_DBConfig("DEVEL_private.db", true),
                        Local_Individual = new OS_DBConfig("DEVEL_local.db", true),
                        Local = new OS_DBConfig("DEVEL_local.db"),
                        APPCENTER_AppExit = "TEST_APP_Exit",
                        APPCENTER_AppCode = "<APPCENTER_TEST_APP_CODE>",
                        Sync_Individual = new OS_DBConfig("DEVEL_sync.db", true),
                        KeyFile = "DEVEL_appid.data",
                        InstallDirectory = csDirectoryLIVE,
						LockDatabases = true,
                        CUSTOMER_ADMIN_EXTID = "1",
					};
                    break;

                // Production GARRANIA uses the unprefixed database names and the GARRANIA install
                // directory.
                case OS_LandaTor_Dalteto.G.Prostredi.GARRANIA_PRODUKCE:
                    SG.OS_Konfigurace = new OS_Config
                    {
                        WebServerURL = "https://demo-b.example/external/xmlpogsync/",
                        Public = new OS_DBConfig(csPublicDBName),
                        Private = new OS_DBConfig(csPrivateDBName),
                        Sync = new OS_DBConfig(csSyncDBName),
                        Private_Individual = new OS_DBConfig(csPrivateDBName, true),
                        Local_Individual = new OS_DBConfig(csLocalDBName, true),
                        Local = new OS_DBConfig(csLocalDBName),
                        APPCENTER_AppExit = "APP_Exit",
                        APPCENTER_AppCode = "<APPCENTER_LIVE_APP_CODE>",
                        Sync_Individual = new OS_DBConfig(csSyncDBName, true),
                        KeyFile = "DEVEL_appid.data",
                        InstallDirectory = csGARRANIA__DirectoryLIVE,
						LockDatabases = true,
						CUSTOMER_ADMIN_EXTID = "ivkhlavni",
					};
                    break;

                // GARRANIA test and its MMU devel variant share DEVEL_ database names but use the
                // separate GARRANIA test install directory.
                case OS_LandaTor_Dalteto.G.Prostredi.GARRANIA_TEST:
                case OS_LandaTor_Dalteto.G.Prostredi.GARRANIA_MMU_DEVEL:
                    SG.OS_Konfigurace = new OS_Config
                    {
                        WebServerURL = "https://demo-b.example/external/xmlpogsync/",
                        Public = new OS_DBConfig("DEVEL_public.db"),
                        Private = new OS_DBConfig("DEVEL_private.db"),
                        Sync = new OS_DBConfig("DEVEL_sync.db"),
                        Private_Individual = new OS_DBConfig("DEVEL_private.db", true),
                        Local_Individual = new OS_DBConfig("DEVEL_local.db", true),
                        Local = new OS_DBConfig("DEVEL_local.db"),
                        APPCENTER_AppExit = "TEST_APP_Exit",
                        APPCENTER_AppCode = "<APPCENTER_TEST_APP_CODE>",
                        Sync_Individual = new OS_DBConfig("DEVEL_sync.db", true),
                        KeyFile = "DEVEL_appid.data",
                        InstallDirectory = csGARRANIA__DirectoryTEST,
						LockDatabases = true,
						CUSTOMER_ADMIN_EXTID = "ivkhlavni",
					};
                    break;

                // ABOServer live uses the unprefixed database names with the live install
                // directory.
                case OS_LandaTor_Dalteto.G.Prostredi.ABOServer_LIVE:
                    SG.OS_Konfigurace = new OS_Config
                    {
                        WebServerURL = "https://main.example/external/xmlpogsync/",
                        Public = new OS_DBConfig(csPublicDBName),
                        Private = new OS_DBConfig(csPrivateDBName),
                        Sync = new OS_DBConfig(csSyncDBName),
                        Private_Individual = new OS_DBConfig(csPrivateDBName, true),
                        Local_Individual = new OS_DBConfig(csLocalDBName, true),
                        Local = new OS_DBConfig(csLocalDBName),
                        Sync_Individual = new OS_DBConfig(csSyncDBName, true),
                        APPCENTER_AppExit = "APP_Exit",
                        APPCENTER_AppCode = "<APPCENTER_LIVE_APP_CODE>",
                        KeyFile = "appid.data",
                        InstallDirectory = csDirectoryLIVE,
						LockDatabases = true,
						CUSTOMER_ADMIN_EXTID = "1af50586-8acb-4917-842e-086d9a75bb18",
					};
                    break;
                // ABOServer test is the only non-debug case whose database names and key file
                // carry the TEST_ prefix.
                case OS_LandaTor_Dalteto.G.Prostredi.ABOServer_TEST:
                    SG.OS_Konfigurace = new OS_Config
                    {
                        WebServerURL = "http://main.example/external/xmlpogsync/",
                        Public = new OS_DBConfig("TEST_public.db"),
                        Private = new OS_DBConfig("TEST_private.db"),
                        Sync = new OS_DBConfig("TEST_sync.db"),
                        Private_Individual = new OS_DBConfig("TEST_private.db", true),
                        Local_Individual = new OS_DBConfig("TEST_local.db", true),
                        Local = new OS_DBConfig("TEST_local.db"),
                        Sync_Individual = new OS_DBConfig("TEST_sync.db", true),
                        APPCENTER_AppExit = "TEST_APP_Exit",
                        APPCENTER_AppCode = "<APPCENTER_TEST_APP_CODE>",
                        KeyFile = "TEST_appid.data",
                        InstallDirectory = csDirectoryLIVE,
						LockDatabases = true,
						CUSTOMER_ADMIN_EXTID = "1af50586-8acb-4917-842e-086d9a75bb18",
					};
                    break;

                case OS_LandaTor_Dalteto.G.Prostredi.ABOServer_DEVEL:
                    SG.OS_Konfigurace = new OS_Config
                    {
                        WebServerURL = "http://main.example/external/xmlpogsync/", 
                        Public = new OS_DBConfig("DEVEL_public.db"),
                        Private = new OS_DBConfig("DEVEL_private.db"),
                        Sync = new OS_DBConfig("DEVEL_sync.db"),
                        Private_Individual = new OS_DBConfig("DEVEL_private.db", true),
                        Local_Individual = new OS_DBConfig("DEVEL_local.db", true),
                        Local = new OS_DBConfig("DEVEL_local.db"),
                        APPCENTER_AppExit = "TEST_APP_Exit",
                        APPCENTER_AppCode = "<APPCENTER_TEST_APP_CODE>",
                        Sync_Individual = new OS_DBConfig("DEVEL_sync.db", true),
                        KeyFile = "DEVEL_appid.data",
                        InstallDirectory = csDirectoryLIVE,
						LockDatabases = true,
						CUSTOMER_ADMIN_EXTID = "1af50586-8acb-4917-842e-086d9a75bb18",
					};
                    break;
                // All three debug_MMU cases set LockDatabases to false and use the debug install
                // directory; apart from that, each one reuses the database naming of its live,
                // test or devel counterpart.
                case OS_LandaTor_Dalteto.G.Prostredi.debug_MMU_LIVE:
                    SG.OS_Konfigurace = new OS_Config
                    {
                        WebServerURL = "http://staging.example/external/xmlpogsync/",
                        Public = new OS_DBConfig(csPublicDBName),
                        Private = new OS_DBConfig(csPrivateDBName),
                        Sync = new OS_DBConfig(csSyncDBName),
                        Private_Individual = new OS_DBConfig(csPrivateDBName, true),
                        Local_Individual = new OS_DBConfig(csLocalDBName, true),
                        Local = new OS_DBConfig(csLocalDBName),
                        Sync_Individual = new OS_DBConfig(csSyncDBName, true),
                        APPCENTER_AppExit = "TEST_APP_Exit",
                        APPCENTER_AppCode = "<APPCENTER_TEST_APP_CODE>",
                        KeyFile = "appid.data",
                        InstallDirectory = csDirectoryDEBUG,
                        LockDatabases = false,
                        CUSTOMER_ADMIN_EXTID = "1af50586-8acb-4917-842e-086d9a75bb18",
                    };
                    break;
                case OS_LandaTor_Dalteto.G.Prostredi.debug_MMU_TEST:
                    SG.OS_Konfigurace = new OS_Config
                    {
                        WebServerURL = "http://main.example/external/xmlpogsync/",
                        Public = new OS_DBConfig("TEST_public.db"),
                        Private = new OS_DBConfig("TEST_private.db"),
                        Sync = new OS_DBConfig("TEST_sync.db"),
                        Private_Individual = new OS_DBConfig("TEST_private.db", true),
                        Local_Individual = new OS_DBConfig("TEST_local.db", true),
                        Local = new OS_DBConfig("TEST_local.db"),
                        Sync_Individual = new OS_DBConfig("TEST_sync.db", true),
                        APPCENTER_AppExit = "TEST_APP_Exit",
                        APPCENTER_AppCode = "<APPCENTER_TEST_APP_CODE>",
                        KeyFile = "TEST_appid.data",
                        InstallDirectory = csDirectoryDEBUG,
                        LockDatabases = false,
                        CUSTOMER_ADMIN_EXTID = "1af50586-8acb-4917-842e-086d9a75bb18",
                    };
                    break;
                case OS_LandaTor_Dalteto.G.Prostredi.debug_MMU_DEVEL:
                    SG.OS_Konfigurace = new OS_Config
                    {
                        WebServerURL = "http://main.example/external/xmlpogsync/",
                        Public = new OS_DBConfig("DEVEL_public.db"),
                        Private = new OS_DBConfig("DEVEL_private.db"),
                        Sync = new OS_DBConfig("DEVEL_sync.db"),
                        Private_Individual = new OS_DBConfig("DEVEL_private.db", true),
                        Local_Individual = new OS_DBConfig("DEVEL_local.db", true),
                        Local = new OS_DBConfig("DEVEL_local.db"),
                        Sync_Individual = new OS_DBConfig("DEVEL_sync.db", true),
                        APPCENTER_AppExit = "TEST_APP_Exit",
                        APPCENTER_AppCode = "<APPCENTER_TEST_APP_CODE>",
                        KeyFile = "DEVEL_appid.data",
                        InstallDirectory = csDirectoryDEBUG,
						LockDatabases = false,
						CUSTOMER_ADMIN_EXTID = "1af50586-8acb-4917-842e-086d9a75bb18",
					};
                    break;
                // Any Prostredi value without its own case lands here, so a newly added
                // environment needs a case above before startup can get past this call.
                default:
                    throw new Exception("Neznámá konfirucate prostředí Chyba E954");
            }
            // Reached only after one of the cases has assigned SG.OS_Konfigurace.
            return true;
        }
        /// <summary>
        /// Any() stops at the first entry it finds, so a large directory costs no more than a small
        /// one; a path that does not exist makes the enumeration throw rather than count as empty.
        /// </summary>
        public static Boolean IsDirectoryEmpty(string path)
        {
            return !Directory.EnumerateFileSystemEntries(path).Any();
        }
        /// <summary>
        /// Runs after InicializaceKonstant and does three steps in order: seed the app data
        /// directory, check that the public database is writable, then clean up the database files.
        /// It returns false only when the first step throws; an unwritable database throws instead
        /// of returning false.
        /// </summary>
        public static Boolean InicializaceAdresaru(Boolean bFORCE_DELETE_ALL)
        {

            try // Vytvoreni celkove struktury
            {
                // Seeding happens only when the directory has no files or subfolders at all, so a
                // single leftover entry skips SecurityNew.INIT_JSON_App_data.
                if (IsDirectoryEmpty(SG.OS_Konfigurace.getAppDataDirectory()))
                {

                    SecurityNew.INIT_JSON_App_data();

                }
            }
            catch (Exception ex)
            {
                // On failure the user sees the path and the exception text, and the method returns
                // before the writability check and the database cleanup.
                MessageBox.Show("Nelze vytvořit složka " + SG.OS_Konfigurace.getAppDataDirectory() + " vyjimka: " + ex.Message);

                return false;
            }
            #region KontrolaZapisu
            // The check runs before any deletion, so an unwritable setup stops here with the
            // database files untouched.
            if (!CheckFilesWritable())
            {
                string sError = "Aplikace nemá práva ke svým souborům! Pravděpodobně se snažíte použít aplikaci pod jiným (novým) účtem. Kontaktujte svého správce IT. Cesta: " + SG.OS_Konfigurace.getAppDataDirectory();

                // The same text is written to the log and shown to the user before the exception
                // reaches the caller.
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new LogEntry { Message = sError });
                MessageBox.Show(sError);
                throw new Exception("Nelze zapisovat do databáze");
            }
            #endregion

            // With false, only files that already have a .del marker are removed; with true, all
            // three database files are removed.
            TryDestructDatabases(bFORCE_DELETE_ALL);
            return true;
        }
        /// <summary>
        /// Only the public database file is tested; the private and sync files are not opened here.
        /// </summary>
        static Boolean CheckFilesWritable()
        {
            return CheckFileWritable(SG.OS_Konfigurace.Public.getDBFullPath());
        }
        /// <summary>
        /// A missing file counts as writable because it can still be created. An existing file is
        /// opened for read/write and closed at once, and any exception counts as not writable,
        /// including an IOException when another process holds the file open; in that case
        /// InicializaceAdresaru throws.
        /// </summary>
        static Boolean CheckFileWritable(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return true;
                }

                // FileMode.Open never creates the file, and the using block closes the stream as
                // soon as true is returned.
                using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.ReadWrite))
                    return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Removes a database file either unconditionally (forced) or only when its marker file
        /// exists. For "public.db" the marker is "public.db.del". Errors are swallowed: in forced
        /// mode the catch hands the database path to DB.CreateDelFile, and in the other mode
        /// nothing further happens.
        /// </summary>
        static void deleteDbFile(string sFilename, Boolean bForceDelete)
        {
            var sDelName = sFilename + ".del";
            try
            {
                if (bForceDelete)
                {
                    // When deleting the database throws, the marker deletion is skipped and
                    // control goes straight to the catch.
                    File.Delete(sFilename);
                    if (File.Exists(sDelName))
                        File.Delete(sDelName);
                }
                else
                {
                    if (File.Exists(sDelName))
                    {
                        // The database is deleted before its marker, so if the first delete throws
                        // the marker survives and a later non-forced call tries again.
                        File.Delete(sFilename);
                        File.Delete(sDelName);
                    }
                }
            }
            catch
            {
                // zamčenou databázi smaže příští start (značka .del)
                if (bForceDelete)
                    DB.CreateDelFile(sFilename);
            }
        }
        /// <summary>
        /// Each file goes through deleteDbFile, which catches its own errors, so a locked private
        /// database does not stop the public and sync files from being handled; local database
        /// files are not touched here.
        /// </summary>
        private static void TryDestructDatabases(Boolean bFORCE_DELETE_ALL)
        {

            deleteDbFile(SG.OS_Konfigurace.Private.getDBFullPath(), bFORCE_DELETE_ALL);
            deleteDbFile(SG.OS_Konfigurace.Public.getDBFullPath(), bFORCE_DELETE_ALL);
            deleteDbFile(SG.OS_Konfigurace.Sync.getDBFullPath(), bFORCE_DELETE_ALL);


        }
    }
}
