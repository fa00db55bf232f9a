/*
 * Shows a radio question bound to a new QuestRadioViewModel; closing runs the base close logic,
 * then asks the context to go back to the previous question.
 */
using CyroTro.Qualidade.Views;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestRadioPage:RMSQQuestRadio
    {
        public QuestRadioPage()
        {
            this.BindingContext = new ViewModels.PerguntasViewModel.QuestRadioViewModel();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
