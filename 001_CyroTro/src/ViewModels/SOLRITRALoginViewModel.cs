/*
 * Drives the login screen and, on construction, restores the last user's login and decrypted
 * password from the local repository when that user chose to remember them. A login attempt goes
 * online or offline depending on connectivity. Both paths pass the user model to the virtual
 * OnLoginClicked, whose ApiTokenModel decides success, and failures set MensagemErroLogin, which
 * also toggles the error flag. Online success stores the token fields and the remember choice.
 * Every successful path records the typed login as UltimoLogin in the app config, and a wait page
 * covers the attempt.
 */
using System;
using System.Threading.Tasks;
using CyroTro.Models;
using CyroTro.Repository;
using CyroTro.Resx;
using CyroTro.Utils;
using CyroTro.Models.Api;
using Xamarin.Forms;
using System.Net.Http;
namespace CyroTro.ViewModels
{
    public class SOLRITRALoginViewModel : SOLRITRABaseViewModel
    {
        /// <summary>
        /// Local store of user models, always searched by login compared in lower case.
        /// </summary>
        UserLoginRepository userRepo;
        public Command LoginCommand { get; }
        public Command ForgotPassCommand { get; }
        public Command ConfigurationCommand { get; }


        private bool _IsVisibleMsgRequireConfigFirst;
        public bool IsVisibleMsgRequireConfigFirst
        {
            get => _IsVisibleMsgRequireConfigFirst;
            set
            {
                _IsVisibleMsgRequireConfigFirst = value;
                OnPropertyChanged(nameof(IsVisibleMsgRequireConfigFirst));
            }
        }


        /// <summary>
        /// Nome da aplicação
        /// </summary>
        private string _NomeAplicativo;
        public string NomeAplicativo
        {
            get => _NomeAplicativo;
            set
            {
                _NomeAplicativo = value;
                OnPropertyChanged(nameof(NomeAplicativo));
            }
        }
        private string _login;
        public string Login
        {
            get => _login;
            set
            {
                _login = value;
                OnPropertyChanged(nameof(Login));
            }
        }

        private string _senha;
        public string Senha
        {
            get => _senha;
            set
            {
                _senha = value;
                OnPropertyChanged(nameof(Senha));
            }
        }

        private bool _LembrarSenha;
        public bool LembrarSenha
        {
            get => _LembrarSenha;
            set
            {
                _LembrarSenha = value;
                // The thumb color is updated before the notification, so both change on the same
                // set.
                CheckSavePassToggled();
                OnPropertyChanged(nameof(LembrarSenha));
            }
        }


        /// <summary>
        /// Habilita o botão de login
        /// </summary>
        private bool _HabilitaBotaoLogin;
        public bool HabilitaBotaoLogin
        {
            get => _HabilitaBotaoLogin;
            set
            {
                if (_HabilitaBotaoLogin != value)
                {
                    _HabilitaBotaoLogin = value;
                    OnPropertyChanged(nameof(HabilitaBotaoLogin));
                }
            }
        }

        private bool _MensagemErroVisivel;
        public bool MensagemErroVisivel
        {
            get => _MensagemErroVisivel;
            set
            {
                _MensagemErroVisivel = value;
                OnPropertyChanged(nameof(MensagemErroVisivel));
            }
        }

        private string _MensagemErroLogin;
        public string MensagemErroLogin
        {
            get => _MensagemErroLogin;
            set
            {
                _MensagemErroLogin = value;
                MensagemErroVisivel = !string.IsNullOrEmpty(value);
                OnPropertyChanged(nameof(MensagemErroLogin));
            }
        }
        private Color _ThumbColor;
        public Color ThumbColor
        {
            get => _ThumbColor;
            set
            {
                _ThumbColor = value;
                OnPropertyChanged(nameof(ThumbColor));
            }
        }

        /// <summary>
        /// Created on first use and then reused, so encrypting and decrypting share one instance.
        /// </summary>
        private SOLRITRACriptografia _criptografia;
        private SOLRITRACriptografia Criptografia
        {
            get
            {
                if (_criptografia == null)
                    _criptografia = new SOLRITRACriptografia();
                return _criptografia;
            }
        }

        /// <summary>
        /// True only when both login and password are non-empty.
        /// </summary>
        public bool GetHabilitaBotaoLogin()
        {
            return !string.IsNullOrEmpty(Login) && !string.IsNullOrEmpty(Senha);
        }

        public SOLRITRALoginViewModel()
        {
            userRepo = new UserLoginRepository();
            LoginCommand = new Command(async () => await OnLoginClicked_IntenalAsync());
            ForgotPassCommand = new Command(OnForgotPassClicked);
            ConfigurationCommand = new Command(OnConfigurate_ClickedAsync);

            // CheckUser is async void, so the constructor returns before Login and Senha are
            // filled, and those later sets raise their own notifications.
            CheckUser();
        }
        private async void CheckUser()
        {
            var config = SOLRITRAApplication.GetConfigLib();
            if (!string.IsNullOrEmpty(config.UltimoLogin))
            {
                var user = await userRepo.GetFirst(x => x.login.ToLower() == config.UltimoLogin.ToLower());
                if (user != null)
                {
                    // The remember flag is applied first, so when it is off the login field stays
                    // empty as well as the password.
                    this.LembrarSenha = user.savePassword;
                    if (this.LembrarSenha)
                    {
                        this.Login = user.login;
                        if (!string.IsNullOrEmpty(user.encryptedPassword))
                        {
                            this.Senha = Criptografia.Decrypt(user.encryptedPassword);
                        }
                    }
                }
            }
        }

        public bool CheckURLIsConfigurated()
        {
            var config = SOLRITRAApplication.GetConfigLib();
            // Besides returning the result, this shows the configure-first message whenever no
            // server URL is saved.
            IsVisibleMsgRequireConfigFirst = string.IsNullOrEmpty(config.UrlServidor);

            return !IsVisibleMsgRequireConfigFirst;
        }

        private void CheckSavePassToggled()
        {
            // Picks the thumb color for the on and off states of the remember switch.
            if (LembrarSenha)
            {
                this.ThumbColor = Color.FromHex("#0C9ABE");
            }
            else
            {
                this.ThumbColor = Color.FromHex("#b6bdbf");
            }
        }
        protected virtual void OnConfigurate_ClickedAsync()
        {

        }
        protected virtual void OnSaveUserAndPass_Toggled(object obj)
        {
        }

        protected virtual void OnForgotPassClicked(object obj)
        {
        }

        protected async Task OnLoginClicked_IntenalAsync()
        {
            await SOLRITRAApplication.CreateWaitPage(Color.White, SOLRITRAApplication.GetCurrentPage());
            // Clearing the message also resets MensagemErroVisivel through its setter, which the
            // offline branch relies on to tell success from failure.
            MensagemErroLogin = string.Empty;

            try
            {
                if (SOLRITRAConnectivity.ExisteConexaoInternet())
                {
                    await LoginOnLine();
                }
                else
                {
                    await LoginOffLine();

                    // Only a login that got in is kept as the last one; CheckUser fills its password.
                    if (!MensagemErroVisivel)
                        SalvarUltimoLogin();
                }
            }
            finally
            {
                // Runs even when a login path throws, and the exception still reaches the
                // command's lambda.
                SOLRITRAApplication.DestroiWaitPage(SOLRITRAApplication.GetCurrentPage());
            }
        }
        /// <summary>
        /// Efetua login off line
        /// </summary>
        protected async Task LoginOffLine()
        {
            var currentUser = await userRepo.GetFirst(x => x.login.ToLower() == Login.ToLower());

            if (currentUser != null)
            {
                var credentialsMatch = false;
                // The lookup ignores case but this check does not. For example, a stored login of
                // ABC typed as abc is found and then rejected with MsgDadosAcessoInvalidos.
                if (!string.IsNullOrEmpty(currentUser.encryptedPassword)
                    && !string.IsNullOrEmpty(currentUser.login)
                    && Criptografia.Decrypt(currentUser.encryptedPassword) == Senha
                    && currentUser.login == Login)
                {
                    credentialsMatch = true;

                    // The second argument tells the hook this is an offline attempt.
                    var loginValid = await OnLoginClicked(currentUser, true);
                    if (!loginValid.RequestSuccess)
                    {
                        MensagemErroLogin = loginValid.ErrorMesssage;
                        MensagemErroVisivel = true;

                        // Returning here keeps the hook's error from being overwritten by the
                        // invalid-credentials message below.
                        return;
                    }
                }

                if (!credentialsMatch)
                {
                    MensagemErroLogin = Resources.MsgDadosAcessoInvalidos;
                    MensagemErroVisivel = true;
                }
            }
            else
            {
                // A login with no local row cannot be checked offline, and in this class only an
                // online success writes such a row.
                MensagemErroLogin = Resources.MensagemPrimeiroAcesso;
                MensagemErroVisivel = true;
            }
        }


        /// <summary>
        /// Efetua o Login online
        /// </summary>
        protected async Task LoginOnLine()
        {
            //identifica se o usuário localmente existe na base
            var currentUser = await userRepo.GetFirst(x => x.login.ToLower() == Login.ToLower());
            // An unknown login gets a new model, which is saved only if authentication succeeds.
            if (currentUser == null)
                currentUser = new SOLRITRAUserLoginModel();

            currentUser.login = Login;
            // The model carries the password already encrypted, the same form in which it is
            // stored.
            currentUser.encryptedPassword = Criptografia.Encrypt(Senha);

            var tokenResponse = await OnLoginClicked(currentUser, false);
            if (tokenResponse.RequestSuccess)
            {
                // A first login's requirements check stores this user meanwhile: save over that row.
                currentUser.IdSqlite = (await userRepo.GetFirst(x => x.login.ToLower() == Login.ToLower()))?.IdSqlite ?? 0;
                // SalvarDadosLogin is async void and not awaited, so the wait page can be removed
                // before the save and the UltimoLogin update finish.
                SalvarDadosLogin(currentUser, tokenResponse);
            }
            else
            {
                // On failure nothing is written locally.
                MensagemErroLogin = tokenResponse.ErrorMesssage;
                MensagemErroVisivel = true;
            }

        }


        /// <summary>
        /// savePassword takes the current switch value, so CheckUser later restores the password
        /// only if remember was on at this login. Token fields are copied only when a token is
        /// given.
        /// </summary>
        protected async void SalvarDadosLogin(SOLRITRAUserLoginModel currentUser, ApiTokenModel token)
        {
            currentUser.lastLoginDate = DateTime.Now;
            currentUser.savePassword = LembrarSenha;

            if (token != null)
            {
                currentUser.accessToken = token.AccessToken;
                currentUser.expiresIn = token.ExpiresIn;
                currentUser.refreshToken = token.RefreshToken;
                currentUser.tokenCreatedTime = token.TokenCreatedTime;
                currentUser.tokenType = token.TokenType;
            }

            await userRepo.SaveAsync(currentUser);

            SalvarUltimoLogin();
        }

        /// <summary>
        /// Subclasses supply the actual authentication here, and both login paths read
        /// RequestSuccess and ErrorMesssage from its result.
        /// </summary>
        protected virtual Task<ApiTokenModel> OnLoginClicked(SOLRITRAUserLoginModel user, bool loginOffline)
        {
            return null;
        }

        /// <summary>
        /// Stores the login as typed, and CheckUser later matches it against the repository
        /// ignoring case.
        /// </summary>
        private void SalvarUltimoLogin()
        {
            var config = SOLRITRAApplication.GetConfigLib();
            config.UltimoLogin = Login;
            SOLRITRAApplication.SaveConfig(config);

        }
    }
}
