using EvraDor.DataModels;
using EvraDor.Synchronizator.Classes;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using PRITENIX.Config;
using System.IO;
using System.Windows;

namespace EvraDor
{
    /// <summary>
    /// Start aplikace: konfigurace prostředí, složky a databáze, hlavní okno a první stránka.
    /// </summary>
    public partial class App : Application
    {
        public const string csResetDatabases = "-resetdatabases";

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            DI.DI.VM_APP.m = new Mutex(true, "EvraDor." + CFG.JSON.Prostredi, out bool bCreatedNew);
            if (!bCreatedNew)
            {
                MessageBox.Show("Aplikace již běží.");
                Shutdown();
                return;
            }

            SC.InicializaceKonstant(CFG.JSON.Prostredi);
            if (!string.IsNullOrEmpty(CFG.JSON.WebServerURL))
                SG.OS_Konfigurace.WebServerURL = CFG.JSON.WebServerURL;
            PRITENIX.Log.L.Set_FilePathName(Path.Combine(SG.OS_Konfigurace.getAppDataDirectory(), "logs"));
            SC.InicializaceAdresaru(e.Args.Contains(csResetDatabases));

            MainWindow = new MainWindow();
            MainWindow.Show();

            if (!string.IsNullOrEmpty(CFG.JSON.HUB_URL))
                _ = HUB.HUB.APP_HUB.HUB_Start();

            DI.DI.VM_APP.GoToPage(ApplicationPage.Synchronize);
        }
    }
}
