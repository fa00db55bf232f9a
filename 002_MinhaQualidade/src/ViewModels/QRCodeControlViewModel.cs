/*
 * Takes a scanned QR code as the answer to the current question. When the view model is built, the
 * title is formatted from the current answer's local description and the answer item is read from
 * the app context.
 */
using System;
using MinhaQualidade.Models;
using MinhaQualidade.Resx;
using MinhaQualidade.Services;
using MinhaQualidade.Views;
using CyroTro.Qualidade.Models;
using CyroTro.Services;
using CyroTro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.ViewModels
{
    public class QRCodeControlViewModel : RMSQRCodeControlViewModel
    {
        public FormRespostaItem RespostaItem { get; set; }
        public event EventHandler OnAfterSetCode;

        public QRCodeControlViewModel()
        {
            Title = string.Format(Resources.TituloPergunta, MinhaQualidade.App.GetContexto().RespostaAtual.localDescription);
            RespostaItem = MinhaQualidade.App.GetContexto().RespostaItem;
        }

        /// <summary>
        /// Writes the scanned text into answerText and raises OnAfterSetCode with null sender and
        /// args. Without a RespostaItem nothing is stored or raised, but the scanner page is popped
        /// either way.
        /// </summary>
        protected override async void OnMensagemQRCodeRecebida(string mensagem)
        {
            if (RespostaItem != null)
            {
                RespostaItem.answerText = mensagem;
                OnAfterSetCode?.Invoke(null, null);
            }
            
            await Shell.Current.Navigation.PopAsync();
        }
    }
}
