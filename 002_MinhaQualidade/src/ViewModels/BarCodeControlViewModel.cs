/*
 * Shows a scanner screen titled with the current inspection's location and bound to the context's
 * current answer item; a scanned message becomes that item's answer text, then the page pops.
 */
using CyroTro;
using CyroTro.Qualidade.Models;
using CyroTro.ViewModels;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class BarCodeControlViewModel:RMSQRCodeControlViewModel
    {
        public BarCodeControlViewModel()
        {
            // RespostaAtual must already be set in the context when this is built, or this line
            // throws.
            this.Title = $"Inspeção da Obra {App.GetContexto().RespostaAtual.localDescription}";
            this.RespostaItem = App.GetContexto().RespostaItem;
        }

        protected async override void OnMensagemQRCodeRecebida(string mensagem)
        {
            if (this.RespostaItem != null)
            {
                this.RespostaItem.answerText = mensagem;
            }
            await Shell.Current.Navigation.PopAsync();
        }

        public FormRespostaItem RespostaItem { get; set; }
    }
}
