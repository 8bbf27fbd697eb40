/*
 * Installs a downloaded MSIX update by writing a PowerShell script next to the package, starting
 * it in a hidden window and then shutting down this application so the package can replace it.
 */
using PRITENIX.Scripty;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace EvraDor.G
{
    /// <summary>
    /// Pomocné funkce aplikace EvraDor.
    /// </summary>
    public static partial class U
    {
        public const string csPackageName = "EvraDor";

        /// <summary>
        /// Nainstaluje stažený balíček MSIX, spustí nově nainstalovanou aplikaci a tuto ukončí.
        /// </summary>
        public static async Task ExecuteUpdate(string sFilename)
        {
            // The script reuses the package's path with a .ps1 extension, so it lands in the same
            // folder.
            string sScript = Path.ChangeExtension(sFilename, ".ps1");
            await File.WriteAllTextAsync(sScript,
                "Add-AppPackage -Path \"" + sFilename + "\" -ForceApplicationShutdown\n" + Scripty.GetRunMSIXPackageScripty(csPackageName));
            // Bypass lets the script run whatever the machine's execution policy is; the process
            // is not awaited, so shutdown follows as soon as it starts.
            Process.Start(new ProcessStartInfo
            {
                FileName = "powershell.exe",
                Arguments = "-ExecutionPolicy Bypass -File \"" + sScript + "\"",
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
            });
            Application.Current.Shutdown();
        }
    }
}
