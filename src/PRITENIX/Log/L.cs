/*
 * Appends timestamped lines to a size-capped log file and rotates full files into numbered copies.
 * A synchronous path guarded by a lock and an asynchronous path guarded by a one-slot semaphore
 * share the static path settings and the cached output path. That path is resolved on the first
 * write from CFG_LOG_FILEPATH, falling back to C.LogPath, and the directory is created when
 * missing. Past 1 MB the live file becomes copy .001 after older copies shift up by one, and the
 * copy beyond ten is deleted. Exceptions from the file steps are caught instead of reaching the
 * caller.
 */
using System.IO;

namespace PRITENIX.Log
{
    /// <summary>
    /// Only Start and Message reach the written line; Start defaults to the moment the entry is
    /// created, not the moment it is written.
    /// </summary>
    public record LogEntry
    {
        public string Function { get; init; } = "";
        public string Thread { get; init; } = "";
        public DateTime Start { get; init; } = DateTime.Now;
        public TimeSpan Time { get; init; } = TimeSpan.Zero;
        public string Message { get; init; }
        public LogEntry_Level Type { get; init; }
    }


    public static class L
    {
        public const int iOK = 0;
        public const int iWarning = 1;
        public const int iError = 2;

        /// <summary>
        /// With 10 kept files, the rotated copies are named .001 to .010 next to the live file.
        /// </summary>
        private const int iLOG_KeepFiles = 10;
        private const int iLOG_MaxFileSizeMB = 1;

        public static string CFG_LOG_FILEPATH = @"logs\";                                 // Defined in MAIN
        public static string CFG_LOG_FILE_NAME = @"logfile";                              // Defined in MAIN
        public static string CFG_LOG_FILE_EXT = @"txt";                                   // Defined in MAIN

        private static string OUT_LOG_FilePathName = "";
        private static readonly object theLock = new object();
        /// <summary>
        /// Serializes async writes and async rotation against each other; it is separate from
        /// theLock, so the sync and async paths do not exclude each other.
        /// </summary>
        private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Must be called before the first write, because the output path is resolved once and then
        /// kept in OUT_LOG_FilePathName.
        /// </summary>
        public static void Set_FilePathName(string _CFG_LOG_FILEPATH)
        {
            CFG_LOG_FILEPATH = _CFG_LOG_FILEPATH;
        }
        /// <summary>
        /// Builds a rotated name with a three-digit suffix, e.g. 3 with the defaults gives
        /// logs\logfile.003.
        /// </summary>
        private static string filenamewithcustompath(int KeepFileNumber)
        {
            return Path.Combine(CFG_LOG_FILEPATH, CFG_LOG_FILE_NAME + "." + KeepFileNumber.ToString("D3"));
        }
        private static string filenamewithcustompath()
        {
            return Path.Combine(CFG_LOG_FILEPATH, CFG_LOG_FILE_NAME + "." + CFG_LOG_FILE_EXT);
        }

        [Obsolete]
        public static void xM(string sMessage)
        {
            LogMessageToFile(new LogEntry { Message = sMessage });
        }

        [Obsolete]
        public static void MC(string sMessage)
        {
            Console.WriteLine(sMessage);
            LogMessageToFile(new LogEntry { Message = sMessage });
        }

        [Obsolete]
        public static void LogMessageToFileIfLogEnabled(LogEntry msg)
        {
            if (Config.CFG.JSON.LOG_Enabled)
            {
                LogMessageToFile(msg);
            }
        }

        [Obsolete]
        public static void LogMessageToFile(LogEntry msg)
        {


            string logLine = String.Format("{0:G}: {1}{2}", msg.Start, msg.Message, Environment.NewLine);
            lock (theLock)
            {
                try
                {
                    //xGrep Check existance of log. if it is not there, set log path/filename
                    if (OUT_LOG_FilePathName.Length <= 0)
                    {

                        if (CFG_LOG_FILEPATH.Length <= 0)
                        {
                            CFG_LOG_FILEPATH = C.LogPath;
                        }

                        if (!Directory.Exists(CFG_LOG_FILEPATH))
                        {
                            Directory.CreateDirectory(CFG_LOG_FILEPATH);
                        }

                        OUT_LOG_FilePathName = filenamewithcustompath();
                    }

                    if (File.Exists(OUT_LOG_FilePathName))
                    {
                        FileInfo finfo = new FileInfo(OUT_LOG_FilePathName);
                        // The size is checked before appending, so rotation happens on the first
                        // write after the file passes 1,048,576 bytes (1 × 1024 × 1024), and that
                        // line starts the new file.
                        if (finfo.Length > (iLOG_MaxFileSizeMB * 1024 * 1024))
                        {
                            rotatefiles();
                        }
                    }
                    File.AppendAllText(OUT_LOG_FilePathName, logLine);
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    //xGrep Log file could not be write
                }
            }
        }


        [Obsolete]

        static void rotatefiles()
        {
            int i = iLOG_KeepFiles;

            string logfiletmp = "";

            //xGrep: first delete oldest

            string logfileold = "";
            string logfilenew = "";


            logfiletmp = filenamewithcustompath(iLOG_KeepFiles);


            // Walks from copy 10 down to copy 1: copy 10 is deleted, then each existing copy i
            // moves to the name i + 1 that the previous step freed, so no move targets an existing
            // file. Finally the live file becomes copy 1.
            while (i > 0)
            {
                if (File.Exists(logfiletmp))
                {
                    if (i != iLOG_KeepFiles)
                    {
                        File.Move(logfiletmp, logfilenew);
                    }
                    else
                    {
                        File.Delete(logfiletmp);
                    }
                }
                logfilenew = logfiletmp;
                i = i - 1;
                logfiletmp = filenamewithcustompath(i);
            }
            File.Move(filenamewithcustompath(), filenamewithcustompath(1));
        }
        #region ASYNCRONOUS


        /// <summary>
        /// Writes nothing unless logging is switched on in the loaded configuration.
        /// </summary>
        public static async Task MAsync(string sMessage)
        {
            if (Config.CFG.JSON.LOG_Enabled)
            {
                await LogMessageToFileAsync(new LogEntry { Message = sMessage });
            }
        }
        public static async Task MCAsync(string sMessage)
        {
            Console.WriteLine(sMessage);
            await MAsync(sMessage);
        }

        public static async Task LogMessageToFileAsync(LogEntry msg)
        {
            string logLine = $"{msg.Start:G}: {msg.Message}{Environment.NewLine}";

            try
            {
                await semaphore.WaitAsync();
                try
                {
                    await EnsureLogFilePathAsync();

                    await File.AppendAllTextAsync(OUT_LOG_FilePathName, logLine);
                }
                finally
                {
                    semaphore.Release();
                }

                // The size check and rotation run after the semaphore is released, because
                // RotateFilesAsync takes the same one-slot semaphore and SemaphoreSlim is not
                // reentrant.
                if (new FileInfo(OUT_LOG_FilePathName).Length > iLOG_MaxFileSizeMB * 1024 * 1024)
                {
                    await RotateFilesAsync();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Chyba při logování do souboru: " + ex.Message);
            }
        }

        private static async Task EnsureLogFilePathAsync()
        {
            // Resolves the output path only on the first call; later calls return at once.
            if (string.IsNullOrEmpty(OUT_LOG_FilePathName))
            {
                if (string.IsNullOrEmpty(CFG_LOG_FILEPATH))
                {
                    CFG_LOG_FILEPATH = C.LogPath;
                }

                if (!Directory.Exists(CFG_LOG_FILEPATH))
                {
                    Directory.CreateDirectory(CFG_LOG_FILEPATH);
                }

                OUT_LOG_FilePathName = filenamewithcustompath();
            }
        }

        private static async Task RotateFilesAsync()
        {
            await semaphore.WaitAsync();
            try
            {
                // Counts from 9 down to 1, deleting each target first so every move has a free
                // name: 9 replaces 10, 8 becomes 9, and so on.
                for (int i = iLOG_KeepFiles - 1; i > 0; i--)
                {
                    string oldFile = filenamewithcustompath(i);
                    string newFile = filenamewithcustompath(i + 1);

                    if (File.Exists(newFile))
                    {
                        File.Delete(newFile);
                    }

                    if (File.Exists(oldFile))
                    {
                        File.Move(oldFile, newFile);
                    }
                }

                string currentLogFile = filenamewithcustompath();
                string firstRotatedFile = filenamewithcustompath(1);

                // Guarded so that a missing live file does not throw.
                if (File.Exists(currentLogFile))
                {
                    File.Move(currentLogFile, firstRotatedFile);
                }
            }
            finally
            {
                semaphore.Release();
            }
        }

        #endregion
    }
}
