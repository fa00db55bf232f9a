/*
 * Abstract base for QR-code view models. It exposes manual, help and UsarAppComBaseExemplo
 * commands as bindable Commands and leaves their behaviour to abstract hooks. The commands are
 * built once in the constructor. Help and manual go through protected wrapper methods, and
 * UsarAppComBaseExemploCommand forwards its command parameter unchanged to the hook.
 */
using ZallaDor.IServices;
using CyroTro.Services;
using Xamarin.Forms;
using CyroTro.Models;
using CyroTro.Resx;

namespace CyroTro.ViewModels
{
    public abstract class RMSQRCodeViewModel : SOLRITRABaseQRCodeViewModel
    {

        #region Properties

        protected abstract void UsarAppComBaseExemploCommand_Clicked(object obj);
        protected abstract void OnAjudaCommand_ClickedAsync();
        protected abstract void OnManualCommand_ClickedAsync();


        public Command ManualCommand { get; }
        public Command AjudaCommand { get; }
        public Command UsarAppComBaseExemploCommand { get; }

        #endregion Properties

        #region Constructor
        public RMSQRCodeViewModel()
        {
            ManualCommand = new Command(OnManualCommand_ClickedAsyncInternal);
            AjudaCommand = new Command(OnAjudaCommand_ClickedAsyncInternal);
            UsarAppComBaseExemploCommand = new Command((param) =>
            {
                UsarAppComBaseExemploCommand_Clicked(param);
            });
        }

        protected void OnAjudaCommand_ClickedAsyncInternal()
        {
            // The hook returns void, so any asynchronous work started in it is not awaited here.
            OnAjudaCommand_ClickedAsync();        
        }
        protected void OnManualCommand_ClickedAsyncInternal()
        {
            OnManualCommand_ClickedAsync();
        }
        #endregion
    }
}
