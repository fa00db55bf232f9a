/*
 * Shows a QR code question bound to a new QuestQRCodeViewModel; on close the base close logic runs
 * first, then the context returns to the previous question.
 */
using MinhaQualidade.ViewModels;
using CyroTro.Qualidade.Views;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestQRCodePage:RMSQQuestQRCode
    {
        public QuestQRCodePage()
        {
            this.BindingContext = new ViewModels.PerguntasViewModel.QuestQRCodeViewModel();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
