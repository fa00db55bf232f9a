/*
 * Shows a barcode question bound to a new QuestBarCodeViewModel; closing runs the base close
 * logic, then asks the context to go back to the previous question.
 */
using CyroTro.Qualidade.Views;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestBarCodePage:RMSQQuestBarCode
    {
        public QuestBarCodePage()
        {
            this.BindingContext = new ViewModels.PerguntasViewModel.QuestBarCodeViewModel();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
