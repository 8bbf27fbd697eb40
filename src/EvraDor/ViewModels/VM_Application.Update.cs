/*
 * Moves the update bar through three states. Starting a download sets DOWNLOADING. Success saves
 * the package to the temp folder, stores its path and switches to READY_TO_RESTART. Any exception
 * is logged and returns the bar to READY_TO_DOWNLOAD for another try.
 */
using PRITENIX.Config;
using System.IO;
using System.Net.Http;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Lišta aktualizace v MainWindow: stažení nové verze a restart.
    /// </summary>
    public partial class VM_Application
    {
        public enum BAR_UPDATE_STATE { READY_TO_DOWNLOAD, DOWNLOADING, READY_TO_RESTART }

        BAR_UPDATE_STATE _BAR_UPDATE_State = BAR_UPDATE_STATE.READY_TO_DOWNLOAD;
        public BAR_UPDATE_STATE BAR_UPDATE_State { get => _BAR_UPDATE_State; set { if (_BAR_UPDATE_State == value) return; _BAR_UPDATE_State = value; OnPropertyChanged(); } }

        string _BAR_UPDATE_UpdateFilename;
        public string BAR_UPDATE_UpdateFilename { get => _BAR_UPDATE_UpdateFilename; set { if (_BAR_UPDATE_UpdateFilename == value) return; _BAR_UPDATE_UpdateFilename = value; OnPropertyChanged(); } }

        /// <summary>
        /// Stáhne novou verzi z CFG.JSON.UpdateURL do dočasné složky; po úspěchu čeká lišta na restart, po chybě na nový pokus.
        /// </summary>
        public async Task GetAndInstallNewVersion()
        {
            BAR_UPDATE_State = BAR_UPDATE_STATE.DOWNLOADING;
            try
            {
                // The whole package is read into memory before it is written to disk.
                using var client = new HttpClient();
                byte[] data = await client.GetByteArrayAsync(CFG.JSON.UpdateURL);
                // The file keeps the last segment of the URL path as its name, for example a path
                // ending /app/EvraDor.msix gives EvraDor.msix in the temp folder; a query string
                // does not affect the name.
                string sFilename = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(CFG.JSON.UpdateURL).LocalPath));
                await File.WriteAllBytesAsync(sFilename, data);
                // The path is set before the state changes, so anything reacting to
                // READY_TO_RESTART already sees the file to install.
                BAR_UPDATE_UpdateFilename = sFilename;
                BAR_UPDATE_State = BAR_UPDATE_STATE.READY_TO_RESTART;
            }
            catch (Exception ex)
            {
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Message = "Aktualizace: " + ex.Message });
                BAR_UPDATE_State = BAR_UPDATE_STATE.READY_TO_DOWNLOAD;
            }
        }
    }
}
