/*
 * Accepts a new server address only if it is an absolute http or https URI. When it is valid, the
 * local base is cleared, the URL is saved in the config, the sample-base flag and last-login
 * fields are reset, and a success page is shown. Otherwise a failure page is shown.
 */
using MinhaQualidade.Services;
using MinhaQualidade.Views;
using CyroTro;
using CyroTro.Models;
using CyroTro.ViewModels;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class ConfigViewModel:SOLRITRAConfigViewModel
    {
        protected async override void OnConcluirCommandAsync()
        {
            Uri uri = null;
            var valid = Uri.TryCreate(this.UrlServidor, UriKind.Absolute, out uri) && uri != null && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

            if (valid)
            {
                BaseExemploService baseexemploservice = new BaseExemploService();
                await baseexemploservice.LimparBase();

                ConfigLib configlib = SOLRITRAApplication.GetConfigLib();
                configlib.UrlServidor = this.UrlServidor;
                configlib.IsBaseExemplo = false;
                configlib.UltimoLogin = string.Empty;
                configlib.UltimoUsuario = null;
                SOLRITRAApplication.SaveConfig(configlib);

                await Shell.Current.Navigation.PushAsync(new SuccessConfigPage(), true);
            }
            else
            {
                await Shell.Current.Navigation.PushAsync(new FailConfigPage(), true);
            }
        }
    }
}
