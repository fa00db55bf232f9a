using Android.Content;
using CyroTro.Models;
using CyroTro.Services;
using MinhaQualidade.Droid;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace MinhaQualidade.Tests
{
    /// <summary>
    /// Starts the app as Android does (MainActivity through the Android stand-in) on a data folder
    /// of the test's own, and drives it with the device program's commands.
    /// </summary>
    public sealed class AppHarness : IDisposable
    {
        /// <summary>
        /// joao's login, on the login page.
        /// </summary>
        public static readonly string[] LogIn = { "type Usuário joao", "type Senha 1234", "tap Entrar" };

        public static string[] Lines(string screen) => screen.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

        public string DataFolder { get; }

        /// <summary>
        /// With a server, the app is configured to it first, as the QR code would.
        /// </summary>
        public AppHarness(ApiServer server = null, string dataFolder = null)
        {
            DataFolder = dataFolder ?? TestData.NewDataFolder();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            DeviceStandIn.DataDirectory = DataFolder;
            DeviceStandIn.NetworkAvailable = true;
            ResetDatabaseConnections();
            server?.ConfigureApp();
            Start();
        }

        public Page Page => HeadlessPlatform.CurrentPage;

        public string Screen => DeviceProgram.ScreenText();

        /// <summary>
        /// Runs device commands (tap, type, pick, back, scan, wait ...) one after another and
        /// returns the screen after the last.
        /// </summary>
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
                DeviceProgram.Command(command);
            return Screen;
        }

        /// <summary>
        /// Quits the app and starts it again on the same data folder.
        /// </summary>
        public void Restart()
        {
            HeadlessPlatform.Activity?.Finish();
            ResetDatabaseConnections();
            Start();
        }

        static void Start() => HeadlessPlatform.Start(new Intent(null, typeof(MainActivity)));

        public void Dispose()
        {
            // Popups live on a process-wide stack: a test that ends with one open must not leave it to the next.
            foreach (var popup in PopupNavigation.Instance.PopupStack.ToList())
                PopupNavigation.Instance.RemovePageAsync(popup);
            HeadlessPlatform.Activity?.Finish();
            HeadlessPlatform.Notifications.Clear();
            ResetDatabaseConnections();
        }

        /// <summary>
        /// Each model's table keeps a static connection to the database file it opened first.
        /// </summary>
        static void ResetDatabaseConnections()
        {
            var models = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith("CyroTro") || a.FullName.StartsWith("MinhaQualidade"))
                .SelectMany(a => a.GetTypes()).Where(t => typeof(IRMSBaseModel).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (var model in models)
            {
                var field = typeof(DatabaseSQLite<>).MakeGenericType(model).GetField("_database", BindingFlags.NonPublic | BindingFlags.Static);
                (field.GetValue(null) as SQLite.SQLiteAsyncConnection)?.CloseAsync().Wait();
                field.SetValue(null, null);
            }
        }
    }
}
