/*
 * View model for two-step password recovery. First the user enters an email, and
 * SendEmailRecoverPass posts it to the server's recovery path. Then the user enters a token and a
 * new password twice, and ChangePassByToken posts these to the change-password path. The input
 * setters call ChangeCanExecute, so each command's enabled state follows validation. Request
 * failures and a bad email format are reported through MessageError and IsVisibleErrorMessage. Two
 * toggle commands flip the password visibility flags and swap the matching eye icon.
 */
using System;
using System.Threading.Tasks;
using CyroTro.Models;
using CyroTro.Services;
using CyroTro.Utils;
using ZallaDor.IServices;
using Xamarin.Forms;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using CyroTro.Resx;

namespace CyroTro.ViewModels
{
    public class SOLRITRARecoverPassViewModel : SOLRITRABaseViewModel
    {
        public ApiErrorResponseModel response;

        #region Tela Inicial de Reset da Senha
        private string _Email;
        public Command SendEmailRecoverCommand { get; set; }
        #endregion

        #region Tela que recebe o Token e Troca a Senha
        private string _NewPass;
        private string _RepeatNewPass;
        private string _Token;
        public Command ChangePassCommand { get; set; }
        #endregion

        #region IsVisible objetos da tela
        private bool _IsVisibleErrorMessage;
        private string _MessageError;

        #endregion

        /// <summary>
        /// Both password fields start with the flag true and the Off icon; the setters below keep
        /// each icon paired with its flag.
        /// </summary>
        private bool _IsVisibleNewPass = true;
        private string _ImageShowNewPass = "ImageShowSenhaOff.png";

        private bool _IsVisibleRepeatNewPass = true;
        private string _ImageShowRepeatNewPass = "ImageShowSenhaOff.png";

        #region ICommandMethods

        public Command ShowRepeatNewPassCommand { get; set; }
        public Command ShowNewPassCommand { get; set; }

        #endregion

        #region PropetyClass


        public string Email
        {
            get => _Email;

            set
            {
                _Email = value;
                // The command's CanExecute runs ValidateEmail, so each change re-validates the
                // address and may show or clear the format error.
                SendEmailRecoverCommand.ChangeCanExecute();
                OnPropertyChanged(nameof(Email));
            }
        }

 

        public string NewPass
        {
            get => _NewPass;

            set
            {
                _NewPass = value;
                // Any of the three inputs can change whether the passwords match, so each setter
                // refreshes ChangePassCommand.
                ChangePassCommand.ChangeCanExecute();
                OnPropertyChanged(nameof(NewPass));
            }
        }

        public string RepeatNewPass
        {
            get => _RepeatNewPass;

            set
            {
                _RepeatNewPass = value;
                ChangePassCommand.ChangeCanExecute();
                OnPropertyChanged(nameof(RepeatNewPass));
            }
        }

        public string Token
        {
            get => _Token;

            set
            {
                _Token = value;
                ChangePassCommand.ChangeCanExecute();
                OnPropertyChanged(nameof(Token));
            }
        }

 

        public bool IsVisibleNewPass
        {
            get => _IsVisibleNewPass;
            set
            {
                _IsVisibleNewPass = value;
                // The icon follows the flag: true pairs with the Off image, false with the On
                // image. Setting ImageShowNewPass raises its own PropertyChanged.
                if (IsVisibleNewPass)
                {
                    ImageShowNewPass = "ImageShowSenhaOff.png";
                }
                else
                {
                    ImageShowNewPass = "ImageShowSenhaOn.png";
                }
                OnPropertyChanged(nameof(IsVisibleNewPass));
            }
        }

        public string ImageShowNewPass
        {
            get => _ImageShowNewPass;
            set
            {
                _ImageShowNewPass = value;
                OnPropertyChanged(nameof(ImageShowNewPass));
            }

        }

        public bool IsVisibleRepeatNewPass
        {
            get => _IsVisibleRepeatNewPass;
            set
            {
                _IsVisibleRepeatNewPass = value;
                // Same pairing as IsVisibleNewPass, read through the field.
                if (_IsVisibleRepeatNewPass)
                {
                    ImageShowRepeatNewPass = "ImageShowSenhaOff.png";
                }
                else
                {
                    ImageShowRepeatNewPass = "ImageShowSenhaOn.png";
                }
                OnPropertyChanged(nameof(IsVisibleRepeatNewPass));
            }
        }

        public string ImageShowRepeatNewPass
        {
            get => _ImageShowRepeatNewPass;
            set
            {
                _ImageShowRepeatNewPass = value;
                OnPropertyChanged(nameof(ImageShowRepeatNewPass));
            }

        }

        public bool IsVisibleErrorMessage
        {
            get => _IsVisibleErrorMessage;


            set
            {
                _IsVisibleErrorMessage = value;
                OnPropertyChanged(nameof(IsVisibleErrorMessage));
            }
        }

        public string MessageError
        {
            get => _MessageError;


            set
            {
                _MessageError = value;
                OnPropertyChanged(nameof(MessageError));
            }
        }

        #endregion PropetyClass


        public SOLRITRARecoverPassViewModel()
        {
            // The commands must exist before any input setter runs, because every setter calls
            // ChangeCanExecute on them.
            SendEmailRecoverCommand = new Command(OnSendEmailRecover_ClickedAsync, CanExecuteSendEmailRecoverCommand);
            ChangePassCommand = new Command(OnChangePass_ClickedAsync, CanExecuteChangePassCommand);
            ShowRepeatNewPassCommand = new Command(OnShowRepeatNewPass_Clicked);
            ShowNewPassCommand = new Command(OnShowNewPass_Clicked);
        }
        private void OnShowNewPass_Clicked(object obj)
        {
            // Toggles through the property so the icon is swapped as well.
            IsVisibleNewPass = !IsVisibleNewPass;
        }
        private void OnShowRepeatNewPass_Clicked(object obj)
        {
            IsVisibleRepeatNewPass = !IsVisibleRepeatNewPass;
        }

        /// <summary>
        /// Both do nothing unless overridden; no code in this class calls SendEmailRecoverPass or
        /// ChangePassByToken.
        /// </summary>
        public virtual async void OnChangePass_ClickedAsync(object obj)
        {
            
        }
        public virtual async void OnSendEmailRecover_ClickedAsync(object obj)
        {
           
        }

        private bool CanExecuteSendEmailRecoverCommand(object arg)
        {
            // ValidateEmail also sets the error text and its visibility, so evaluating CanExecute
            // has visible side effects.
            return ValidateEmail();
        }

        public bool ValidateEmail()
        {
            // A null or empty email disables the command but clears the error, so a blank field
            // shows no message.
            if (!string.IsNullOrEmpty(Email))
            {

                Regex regex = new Regex(@"^([0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])?@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
                if (regex.IsMatch(Email))
                {
                    IsVisibleErrorMessage = false;
                    MessageError = string.Empty;
                    return true;
                }
                else
                {
                    MessageError = Resources.FormatoInvalidoEmail;
                    IsVisibleErrorMessage = true;
                    return false;
                }
            }
            else
            {
                MessageError = string.Empty;
                IsVisibleErrorMessage = false;
                return false;
            }
        }

        /// <summary>
        /// Example: token 'T', new 'abc' and repeat 'abc' enable the command. Repeat 'abd' or an
        /// empty token disable it. The comparison is ordinal and case-sensitive.
        /// </summary>
        private bool CanExecuteChangePassCommand(object arg)
        {
            return !string.IsNullOrEmpty(RepeatNewPass) &&
               !string.IsNullOrEmpty(NewPass) && !string.IsNullOrEmpty(Token) &&
               NewPass == RepeatNewPass;
        }

        public async Task<bool> SendEmailRecoverPass()
        {
            var config = SOLRITRAApplication.GetConfigLib();
            IWebApiService<ApiErrorResponseModel> service = new WebApiService<ApiErrorResponseModel>();
            // Email fills the {0} segment of the recovery path, which is appended to the
            // configured server URL.
            string url = config.UrlServidor + string.Format(SOLRITRAConsts.URL_RECOVERY_PASS, Email);

            try
            {

                // The wait page is created inside try, so the finally block removes it on success,
                // on a failed post and when creating it throws.
                var waitPage = await SOLRITRAApplication.CreateWaitPage(Color.White, Resources.EnviandoEmail, SOLRITRAApplication.GetCurrentPage());
                // Any exception here or above ends in the catch: its message becomes MessageError
                // and the method returns false.
                await service.PostAsync(url, "");
                MessageError = String.Empty;
                IsVisibleErrorMessage = false;
                return true;

            }
            catch (Exception ex)
            {
                MessageError = ex.Message;
                IsVisibleErrorMessage = true;
                return false;
            }
            finally
            {
              SOLRITRAApplication.DestroiWaitPage(SOLRITRAApplication.GetCurrentPage());
            }
        }

        public async Task<bool> ChangePassByToken()
        {
            var config = SOLRITRAApplication.GetConfigLib();
            IWebApiService<ApiErrorResponseModel> service = new WebApiService<ApiErrorResponseModel>();
            try
            {
                ChangePassModel changePass = new ChangePassModel();
                // The token travels in the lastPassword field, next to the new password and its
                // confirmation.
                changePass.lastPassword = Token;
                changePass.newPassword = NewPass;
                changePass.confirmationPassword = RepeatNewPass;

                // Serialized with default Newtonsoft settings, so the JSON keys are the property
                // names as written: lastPassword, newPassword, confirmationPassword.
                string jsonBody = JsonConvert.SerializeObject(changePass);

                var waitPage = await SOLRITRAApplication.CreateWaitPage(Color.White, Resources.Aguarde, SOLRITRAApplication.GetCurrentPage());
                // Uses the current Email value to fill {0} of the change-password path.
                await service.PostAsync(config.UrlServidor + string.Format(SOLRITRAConsts.URL_CHANGE_PASS_TOKEN, Email), jsonBody);
                MessageError = string.Empty;
                IsVisibleErrorMessage = false;
                return true;
            }
            catch (Exception ex)
            {
                MessageError = ex.Message;
                IsVisibleErrorMessage = true;
                return false;
            }
            finally
            {
                SOLRITRAApplication.DestroiWaitPage(SOLRITRAApplication.GetCurrentPage());
            }

           
        }
    }

    /// <summary>
    /// Request body for the token-based password change; its member names become the JSON keys
    /// unchanged.
    /// </summary>
    public class ChangePassModel
    {
        public string lastPassword { get; set; }

        public string newPassword { get; set; }

        public string confirmationPassword { get; set; }
    }
}
