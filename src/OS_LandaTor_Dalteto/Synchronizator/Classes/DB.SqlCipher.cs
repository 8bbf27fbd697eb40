/*
 * Makes SQLitePCL use a native SQLCipher library: LoadSqlCipher installs, once, a provider whose
 * function lookups go to the first listed library name that loads; it must run before any
 * connection opens.
 */
using SQLitePCL;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    public static partial class DB
    {
        /// <summary>
        /// Tried in this order; if none loads, the handle stays IntPtr.Zero and every lookup then
        /// fails.
        /// </summary>
        static readonly string[] SqlCipherLibraries = { "libsqlcipher.so.0", "sqlcipher", "libsqlcipher" };
        static bool bSqlCipherLoaded;

        /// <summary>
        /// Nativní SQLite pro Microsoft.Data.Sqlite je SQLCipher (PRAGMA key, ATTACH … KEY, sqlcipher_export).
        /// </summary>
        public static void LoadSqlCipher()
        {
            if (bSqlCipherLoaded)
                return;
            SQLite3Provider_dynamic_cdecl.Setup("sqlcipher", new SqlCipherLibrary());
            raw.SetProvider(new SQLite3Provider_dynamic_cdecl());
            // Turns on file: URI names so the shared in-memory ATTACH can work.
            raw.sqlite3_config(raw.SQLITE_CONFIG_URI, 1); // ATTACH 'file:memdb1?mode=memory&cache=shared'
            bSqlCipherLoaded = true;
        }

        class SqlCipherLibrary : IGetFunctionPointer
        {
            readonly IntPtr handle = SqlCipherLibraries
                .Select(name => System.Runtime.InteropServices.NativeLibrary.TryLoad(name, out IntPtr h) ? h : IntPtr.Zero)
                .FirstOrDefault(h => h != IntPtr.Zero);

            public IntPtr GetFunctionPointer(string name) => System.Runtime.InteropServices.NativeLibrary.TryGetExport(handle, name, out IntPtr p) ? p : IntPtr.Zero;
        }
    }
}
