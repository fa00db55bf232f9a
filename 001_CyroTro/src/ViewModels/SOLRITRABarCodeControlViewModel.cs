/*
 * Concrete barcode view model that ignores each message its base forwards.
 */
namespace CyroTro.ViewModels
{
    public class SOLRITRABarCodeControlViewModel : SOLRITRABaseQRCodeViewModel
    {
        protected override void OnMensagemQRCodeRecebida(string mensagem)
        {
        }
    }
}
