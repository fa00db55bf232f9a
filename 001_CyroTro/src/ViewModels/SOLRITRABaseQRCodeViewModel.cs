/*
 * Routes the scanner's read command to an abstract hook, so MensagemLidaCommand passes the string
 * unchanged to OnMensagemQRCodeRecebida. No null or empty filtering happens here, and each
 * concrete subclass must implement the hook.
 */
using Xamarin.Forms;

namespace CyroTro.ViewModels
{
    public abstract class SOLRITRABaseQRCodeViewModel : SOLRITRABaseViewModel
    {
        public Command<string> MensagemLidaCommand { get; }

        public SOLRITRABaseQRCodeViewModel()
        {
            MensagemLidaCommand = new Command<string>(OnMensagemLidaCommand_Internal);
        }
        protected void OnMensagemLidaCommand_Internal(string mensagem)
        {
            OnMensagemQRCodeRecebida(mensagem);
        }
        protected abstract void OnMensagemQRCodeRecebida(string mensagem);
    }
}
