using System.Net;
using System.Net.Sockets;
using EvraDor.ViewModels;
using PRITENIX.Config;
using Xunit;
using State = EvraDor.ViewModels.VM_Application.BAR_UPDATE_STATE;

namespace EvraDor.Tests
{
    public class UpdateTests
    {
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public async Task UpdateBar_StoresDownloadedVersion_AndCanRetryAfterFailure()
        {
            var app = new VM_Application();
            var states = new List<State>();
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(app.BAR_UPDATE_State)) states.Add(app.BAR_UPDATE_State); };
            int port = FreePort();
            CFG.JSON.UpdateURL = $"http://127.0.0.1:{port}/update/EvraDor.msix";

            await app.GetAndInstallNewVersion();
            Assert.Equal(new[] { State.DOWNLOADING, State.READY_TO_DOWNLOAD }, states);

            byte[] package = Enumerable.Range(0, 70000).Select(i => (byte)i).ToArray();
            using var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var serve = Task.Run(async () =>
            {
                var ctx = await server.GetContextAsync();
                await ctx.Response.OutputStream.WriteAsync(package);
                ctx.Response.Close();
            });
            states.Clear();

            await app.GetAndInstallNewVersion();
            await serve;
            Assert.Equal(new[] { State.DOWNLOADING, State.READY_TO_RESTART }, states);
            Assert.Equal(package, File.ReadAllBytes(app.BAR_UPDATE_UpdateFilename));
        }
    }
}
