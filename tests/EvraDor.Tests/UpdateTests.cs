/*
 * Runs the view model's update download twice against a local stub server, recording each
 * BAR_UPDATE_State change through PropertyChanged. With no package on the server, the bar ends at
 * READY_TO_DOWNLOAD, so a retry is possible; after a package is placed, it ends at
 * READY_TO_RESTART with an identical file.
 */
using EvraDor.ViewModels;
using PRITENIX.Config;
using Xunit;
using State = EvraDor.ViewModels.VM_Application.BAR_UPDATE_STATE;

namespace EvraDor.Tests
{
    public class UpdateTests
    {
        [Fact]
        public async Task UpdateBar_StoresDownloadedVersion_AndCanRetryAfterFailure()
        {
            var app = new VM_Application();
            var states = new List<State>();
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(app.BAR_UPDATE_State)) states.Add(app.BAR_UPDATE_State); };
            await using var server = await StubServer.StartAsync();
            // Reuses the stub's host and port by swapping only the path of its sync URL.
            CFG.JSON.UpdateURL = server.SyncURL.Replace("/external/xmlpogsync/", "/update/EvraDor.msix");

            // na serveru ještě žádná nová verze není
            await app.GetAndInstallNewVersion();
            Assert.Equal(new[] { State.DOWNLOADING, State.READY_TO_DOWNLOAD }, states);

            // The cast wraps, so bytes cycle 0–255 (i=256 gives 0).
            byte[] package = Enumerable.Range(0, 70000).Select(i => (byte)i).ToArray();
            Directory.CreateDirectory(Path.Combine(server.DataFolder, "update"));
            File.WriteAllBytes(Path.Combine(server.DataFolder, "update", "EvraDor.msix"), package);
            states.Clear();

            await app.GetAndInstallNewVersion();
            Assert.Equal(new[] { State.DOWNLOADING, State.READY_TO_RESTART }, states);
            Assert.Equal(package, File.ReadAllBytes(app.BAR_UPDATE_UpdateFilename));
        }
    }
}
