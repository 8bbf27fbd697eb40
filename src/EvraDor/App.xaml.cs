/*
 * Starts the app: a named mutex refuses a second instance, and AppStart.Init prepares the
 * configuration and databases. Then the main window opens, the HUB connection starts without being
 * awaited, and the Synchronize or Error page is shown.
 */
using EvraDor.DataModels;
using PRITENIX.Config;
using System.Windows;

namespace EvraDor
{
    /// <summary>
    /// Start aplikace: konfigurace a databáze (AppStart), hlavní okno, spojení s HUBem a první stránka.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The mutex name includes the environment, so instances for different environments can
            // run at the same time.
            DI.DI.VM_APP.SingleInstanceMutex = new Mutex(true, "EvraDor." + CFG.JSON.Prostredi, out bool bCreatedNew);
            if (!bCreatedNew)
            {
                MessageBox.Show("Aplikace již běží.");
                Shutdown();
                return;
            }

            bool bDataOk = AppStart.Init(e.Args);

            MainWindow = new MainWindow();
            MainWindow.Show();

            _ = HUB.HUB.APP_HUB.HUB_Start();

            DI.DI.VM_APP.GoToPage(bDataOk ? ApplicationPage.Synchronize : ApplicationPage.Error);
        }
    }
}
