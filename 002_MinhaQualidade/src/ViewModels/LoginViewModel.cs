/*
 * Handles the login screen. Online, it logs in through the web API. Offline, or when the sample
 * base is configured, it checks the typed password against the stored encrypted one. On success it
 * enters the app with the login and the encrypted password. The constructor logs in automatically
 * once, when the last user saved their password and App.loginAutomatico is set. The configure and
 * forgot-password actions pick their target page from the sample-base flag and the configured URL.
 */
using MinhaQualidade.Repository;
using MinhaQualidade.Resx;
using MinhaQualidade.Views;
using CyroTro.Models;
using CyroTro.Models.Api;
using CyroTro.Services;
using CyroTro.Utils;
using CyroTro.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class LoginViewModel : SOLRITRALoginViewModel
    {
        #region LoginAutomatico
        private bool _LoginAutomatico;
        public bool LoginAutomatico
        {
            get => _LoginAutomatico;
            set
            {
                _LoginAutomatico = value;
                OnPropertyChanged(nameof(LoginAutomatico));
            }
        }
        #endregion       
        
        public LoginViewModel() : base()
        {
            NomeAplicativo = CyroTro.SOLRITRAApplication.GetApplication().GetApplicationName();
            // The flag is cleared before LoginCommand runs, so later instances of this view model
            // do not log in again.
            if (CyroTro.SOLRITRAApplication.GetConfigLib().UltimoUsuario.savePassword && App.loginAutomatico)
            {
                App.loginAutomatico = false;
                LoginCommand.Execute(null);
            }
        }

        protected override async Task<ApiTokenModel> OnLoginClicked(SOLRITRAUserLoginModel user, bool loginOffline)
        {
            var token = new ApiTokenModel();
            var config = CyroTro.SOLRITRAApplication.GetConfigLib();
            // The API path runs only when online and not on the sample base. The app is entered
            // only if the returned token reports RequestSuccess, and a failed token is returned
            // unchanged.
            if (!loginOffline && !config.IsBaseExemplo)
            {
                token = await new WebApiService<SOLRITRAUserLoginModel>(false).Login(Login, Senha);
                if (token.RequestSuccess)
                    await App.GetApp().EntrarAplicativo(Login, new SOLRITRACriptografia().Encrypt(Senha));
            }
            else
            {
                // Offline with no stored password gives the first-access message. The sample base
                // skips this check.
                if(string.IsNullOrEmpty(user.encryptedPassword) && !config.IsBaseExemplo)
                {
                    token.RequestSuccess = false;
                    token.ErrorMesssage = Resources.MensagemPrimeiroAcesso;
                }
                else
                {
                    if (ValidaSenhaOffline(Login,Senha,user))
                    {
                        token.RequestSuccess = true;
                        await App.GetApp().EntrarAplicativo(Login, new SOLRITRACriptografia().Encrypt(Senha));
                    }
                    else
                    {
                        token.RequestSuccess = false;
                        token.ErrorMesssage = CyroTro.Resx.Resources.MensagemUsuarioSenha;
                    }
                }
            }           
            return token;
        }

        private bool ValidaSenhaOffline(string login, string senha, SOLRITRAUserLoginModel user)
        {
            SOLRITRACriptografia cript = new SOLRITRACriptografia();
            // Both passwords are compared in encrypted form, so this needs Encrypt to give the
            // same output for the same input. The login is compared case-insensitively via
            // ToLower.
            return (user.encryptedPassword == cript.Encrypt(senha) && user.login.ToLower() == login.ToLower());
        }

        protected override async void OnConfigurate_ClickedAsync()
        {
            bool exBase = CheckIsExBase();
            
            // Without the sample base, ReconfigPage opens with false. With the sample base,
            // QRCodePage opens instead.
            if(!exBase)
                await Shell.Current.Navigation.PushAsync(new ReconfigPage(exBase));
            else
                await Shell.Current.Navigation.PushAsync(new QRCodePage());
        }

        protected override async void OnForgotPassClicked(object obj)
        {
            // Navigates only when the base class reports a configured URL; otherwise it does
            // nothing here.
            if(CheckURLIsConfigurated())
                await Shell.Current.Navigation.PushAsync(new RecoverPassEmailPage());
        }

        public bool CheckIsExBase()
        {
            return CyroTro.SOLRITRAApplication.GetConfigLib().IsBaseExemplo;
        }

    }
}
