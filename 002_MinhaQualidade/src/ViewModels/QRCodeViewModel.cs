/*
 * Handles the setup QR code. The scanned text is parsed as JSON, the example database is cleared,
 * and the server URL from the code is saved into the shared configuration before the success page
 * opens. Any exception along the way opens the failure page instead. The other overrides only push
 * the example-base, help and manual configuration pages.
 */
using System;
using MinhaQualidade.Models;
using MinhaQualidade.Resx;
using MinhaQualidade.Services;
using MinhaQualidade.Views;
using CyroTro;
using CyroTro.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.ViewModels
{
    public class QRCodeViewModel : RMSQRCodeViewModel
    {
        protected override async void OnMensagemQRCodeRecebida(string mensagem)
        {
            try
            {
                // A deserialization error lands in the catch, and so does the
                // NullReferenceException thrown below when the text is the JSON literal null.
                var qrcode = JsonConvert.DeserializeObject<CyroTro.Models.QRCodeModel>(mensagem);

                BaseExemploService baseExemploService = new BaseExemploService();
                // Runs before the configuration is changed, so if a later step throws, the
                // clearing has already happened.
                await baseExemploService.LimparBase();

                var config = SOLRITRAApplication.GetConfigLib();
                config.UrlServidor = qrcode.UrlServidor;
                // The last login and user are reset along with the server change. The example-base
                // flag is turned off to match the base that was just cleared.
                config.UltimoLogin = string.Empty;
                config.UltimoUsuario = null;
                config.IsBaseExemplo = false;
                
                SOLRITRAApplication.SaveConfig(config);

                await Shell.Current.Navigation.PushAsync(new SuccessConfigPage(), true);
            }
            catch (System.Exception ex)
            {
                await Shell.Current.Navigation.PushAsync(new FailConfigPage(), true);
            }
        }

        protected override async void UsarAppComBaseExemploCommand_Clicked(object obj)
        {
            await Shell.Current.Navigation.PushAsync(new BaseExemploPage(), true);
        }
        
        protected override async void OnAjudaCommand_ClickedAsync()
        {
            await Shell.Current.Navigation.PushAsync(new ExplicaQRCodePage(), true);
        }

        protected override async void OnManualCommand_ClickedAsync()
        {
            await Shell.Current.Navigation.PushAsync(new ConfigPage(), true);
        }
    }
}
