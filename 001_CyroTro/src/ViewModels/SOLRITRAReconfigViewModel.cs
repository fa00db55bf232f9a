/*
 * View model for reconfiguration. On construction it reads the library configuration and exposes
 * the server URL, plus a JSON form of it. It also wires six commands to virtual handlers that are
 * empty here, so subclasses supply all behaviour. JsonConfiguracao holds a serialized QRCodeModel
 * that carries only the server URL.
 */
using System.Net.Http;
using CyroTro.Services;
using Xamarin.Forms;
using CyroTro.Models;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using CyroTro.Resx;
using CyroTro.Utils;

namespace CyroTro.ViewModels
{
    public class SOLRITRAReconfigViewModel : SOLRITRABaseViewModel
    {

        #region Properties
        private string _JsonConfiguracao;
        private string _URLServidor;


        public Command ReconfManualCommand { get; }
        public Command AjudaCommand { get; }
        public Command ReconfAutoCommand { get; }
        public Command BaseExemploCommand { get; }
        public Command BackupCommand { get; }
        public Command RestoreCommand { get; }

        /// <summary>
        /// Unlike URLServidor, this setter raises no PropertyChanged, so bound views pick up a new
        /// value only when they read it again.
        /// </summary>
        public string JsonConfiguracao
        {
            get => _JsonConfiguracao;

            set
            {
                _JsonConfiguracao = value;
            }
        }

        public string URLServidor
        {
            get => _URLServidor;

            set
            {

                _URLServidor = value;
                OnPropertyChanged(nameof(URLServidor));
            }
        }

        /// <summary>
        /// Plain auto-properties; changing them notifies no bindings.
        /// </summary>
        public bool CanBackup { get; set; }
        public bool CanRestore { get; set; }

        #endregion Properties

        #region Constructor
        public SOLRITRAReconfigViewModel()
        {
            ReconfManualCommand = new Command(OnReconfManualCommand_ClickedAsyncInternal);
            AjudaCommand = new Command(OnAjudaCommand_ClickedAsyncInternal);
            ReconfAutoCommand = new Command(OnReconfAutocommand_ClickedAsyncInternal);
            BaseExemploCommand = new Command((param) =>
            {
                BaseExemploCommand_Clicked(param);
            });
            BackupCommand = new Command(OnBackupCommand_ClickedAsyncInternal);
            RestoreCommand = new Command(OnRestoreCommand_ClickedAsyncInternal);
            // Fills URLServidor and JsonConfiguracao from the configuration as soon as the object
            // exists; the returned JSON is ignored here.
            GetJsonUrlServidor();
        }
 

        /// <summary>
        /// Receives the command parameter and does nothing unless overridden.
        /// </summary>
        protected virtual void BaseExemploCommand_Clicked(object obj)
        {
         
        }
        #endregion

        public string GetJsonUrlServidor()
        {
            var config = SOLRITRAApplication.GetConfigLib();
            // Only UrlServidor is set, so the JSON holds that value plus whatever defaults
            // QRCodeModel's other members have.
            QRCodeModel qrCodeModel = new QRCodeModel();
            qrCodeModel.UrlServidor = config.UrlServidor;
            JsonConfiguracao = JsonConvert.SerializeObject(qrCodeModel);
            URLServidor = config.UrlServidor;
            return JsonConfiguracao;
        }

        /// <summary>
        /// Empty async void handlers for subclasses to override. Nothing awaits them, so the
        /// command cannot observe their completion or exceptions.
        /// </summary>
        protected virtual async void OnReconfAutocommand_ClickedAsyncInternal()
        {

        }
        protected virtual async void OnReconfManualCommand_ClickedAsyncInternal()
        {

        }

        protected virtual async void OnAjudaCommand_ClickedAsyncInternal()
        {
         
        }
        protected virtual async void OnBackupCommand_ClickedAsyncInternal()
        {
        
        }

        protected virtual async void OnRestoreCommand_ClickedAsyncInternal()
        {
  
        }

    }
}
