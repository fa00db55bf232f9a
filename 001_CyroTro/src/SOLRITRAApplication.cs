using CyroTro.Models;
using CyroTro.Repository;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyroTro
{
    /// <summary>
    /// Base of the apps: the shared context, the configuration kept in the data folder, and the
    /// wait and popup pages shown over the current page.
    /// </summary>
    public abstract class SOLRITRAApplication : Application
    {
        public static SOLRITRAContextModel contexto;

        private static readonly List<PopupPage> waitPages = new List<PopupPage>();

        public CultureInfo cultureInfo { get; } = new CultureInfo("pt-BR");

        private static string DataFolder => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        private static string ConfigPath => Path.Combine(DataFolder, "ConfigLib.json");

        public static SOLRITRAContextModel GetContexto() => contexto;

        public static SOLRITRAApplication GetApplication() => (SOLRITRAApplication)Current;

        /// <summary>
        /// The saved configuration, with UltimoUsuario read from the stored users by UltimoLogin
        /// (a new user named UltimoLogin when none is stored).
        /// </summary>
        public static ConfigLib GetConfigLib()
        {
            var config = File.Exists(ConfigPath) ? JsonConvert.DeserializeObject<ConfigLib>(File.ReadAllText(ConfigPath)) : new ConfigLib();
            var login = config.UltimoLogin ?? string.Empty;

            config.UltimoUsuario = new UserLoginRepository().GetItemOrDefaultAsync(u => u.login.ToLower() == login.ToLower()).Result
                ?? new SOLRITRAUserLoginModel() { login = login };

            return config;
        }

        public static void SaveConfig(ConfigLib config)
        {
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(ConfigPath, JsonConvert.SerializeObject(config));
        }

        public static void SaveUser(SOLRITRAUserLoginModel user)
        {
            new UserLoginRepository().UpdateInsertAsync(user).Wait();
        }

        public static Page GetCurrentPage() => Shell.Current?.CurrentPage ?? Current.MainPage;

        public static Page GetParentPage(Element element)
        {
            while (element != null && !(element is Page))
                element = element.Parent;

            return (Page)element;
        }

        public static Task<PopupPage> CreateWaitPage(Color color, Page page) => CreateWaitPage(color, string.Empty, page);

        /// <summary>
        /// Shows a busy popup with the message over the page until DestroiWaitPage.
        /// </summary>
        public static async Task<PopupPage> CreateWaitPage(Color color, string message, Page page)
        {
            var waitPage = new PopupPage()
            {
                BackgroundColor = color.MultiplyAlpha(0.6),
                Content = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        new ActivityIndicator() { IsRunning = true },
                        new Label() { Text = message, HorizontalTextAlignment = TextAlignment.Center, IsVisible = !string.IsNullOrEmpty(message) }
                    }
                }
            };
            waitPages.Add(waitPage);
            await PopupNavigation.Instance.PushAsync(waitPage);
            return waitPage;
        }

        /// <summary>
        /// Removes the busy popups; the page may have changed since they were shown.
        /// </summary>
        public static void DestroiWaitPage(Page page)
        {
            foreach (var waitPage in waitPages.ToList())
            {
                waitPages.Remove(waitPage);
                _ = DestroyPopupPage(waitPage);
            }
        }

        public static Task CreatePopupPage(PopupPage page) => PopupNavigation.Instance.PushAsync(page);

        public static async Task DestroyPopupPage(string className)
        {
            foreach (var page in PopupNavigation.Instance.PopupStack.Where(p => p.GetType().Name == className).ToList())
                await PopupNavigation.Instance.RemovePageAsync(page);
        }

        /// <summary>
        /// A popup no longer open is left alone.
        /// </summary>
        public static async Task DestroyPopupPage(PopupPage page)
        {
            if (PopupNavigation.Instance.PopupStack.Contains(page))
                await PopupNavigation.Instance.RemovePageAsync(page);
        }

        public static Task<bool> HasPopupPageOpen(string className) =>
            Task.FromResult(PopupNavigation.Instance.PopupStack.Any(p => p.GetType().Name == className));

        public static void PlayBeep()
        {
            DependencyService.Get<ISoundPlayer>().PlayAudioFile("beep.mp3");
        }

        /// <summary>
        /// Copies the database file and shares the copy.
        /// </summary>
        public static async void BackupDatabase(string titleShareFile, string messageShareFile)
        {
            var backup = Path.Combine(FileSystem.AppDataDirectory, "DataBase_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".db3");
            File.Copy(Path.Combine(DataFolder, "DataBase.db3"), backup, true);

            await Share.RequestAsync(new ShareFileRequest() { Title = titleShareFile, File = new ShareFile(backup) });
        }

        // Xamarin.Forms does not quit an Android app: the platform's activity ends it on this message.
        public void Close() => MessagingCenter.Send(this, "Close");

        public virtual string GetApplicationName() => string.Empty;

        public virtual string GetCodSistema() => string.Empty;
    }
}
