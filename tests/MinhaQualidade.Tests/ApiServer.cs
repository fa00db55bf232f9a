using CyroTro;
using CyroTro.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MinhaQualidade.Tests
{
    /// <summary>
    /// The Quality API stand-in, run in the test's process on a free loopback port with its seed.
    /// </summary>
    public sealed class ApiServer : IDisposable
    {
        readonly WebApplication app;

        public string Url { get; }

        public QualityApi.Store Store => app.Services.GetRequiredService<QualityApi.Store>();

        public ApiServer()
        {
            app = QualityApi.Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
            Task.Run(() => app.StartAsync()).Wait();
            Url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        }

        /// <summary>
        /// What the QR code or the manual configuration saves: the app then talks to this server.
        /// </summary>
        public void ConfigureApp()
        {
            var config = SOLRITRAApplication.GetConfigLib();
            config.UrlServidor = Url;
            SOLRITRAApplication.SaveConfig(config);
        }

        // Off the app's main thread, whose queue is not pumped here.
        public void Dispose() => Task.Run(() => app.StopAsync()).Wait();
    }
}
