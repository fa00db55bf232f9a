/*
 * Popup menu page with two tap handlers: one asks for confirmation and logs out, the other opens a
 * configuration page chosen by the example-base flag, and each hides and removes the popup right
 * after queuing its work.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolbarMenu : PopupPage
    {
        public ToolbarMenu()
        {
            InitializeComponent();
        }

        private void MenuDesconectarTapped(object sender, EventArgs e)
        {
            // The dialog and logout are queued on the main thread, so the lines below normally run
            // first and the popup is already closing when the answer arrives.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var resposta = await Application.Current.MainPage.DisplayAlert("Deslogar", @"Deseja realmente deslogar da aplicação?", "Sim", "Não");
                if (resposta)
                {
                    // Runs only when the user picks "Sim".
                    await App.GetApp().Logout();
                }
            });
            Menu.IsVisible = false;
            Shell.Current.Navigation.RemovePopupPageAsync(this);
        }
        private void MenuConfiguracaoTapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var baseExemplo = CheckIsExBase();
                // In this branch baseExemplo is always false, so ReconfigPage always receives
                // false.
                if (!baseExemplo)
                    await Shell.Current.Navigation.PushAsync(new ReconfigPage(baseExemplo));
                else
                    await Shell.Current.Navigation.PushAsync(new QRCodePage());
            });
            Menu.IsVisible = false;
            Shell.Current.Navigation.RemovePopupPageAsync(this);
        }

        /// <summary>
        /// Reads the flag from the configuration library on every call, with no caching.
        /// </summary>
        public bool CheckIsExBase()
        {
            return CyroTro.SOLRITRAApplication.GetConfigLib().IsBaseExemplo;
        }
    }
}
