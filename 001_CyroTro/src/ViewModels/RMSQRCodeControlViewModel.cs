/*
 * Concrete QR code view model that ignores every scanned message it receives.
 */
using Xamarin.Forms;

namespace CyroTro.ViewModels
{
    public class RMSQRCodeControlViewModel : SOLRITRABaseQRCodeViewModel
    {
        protected override void OnMensagemQRCodeRecebida(string mensagem)
        {
        }
    }
}
