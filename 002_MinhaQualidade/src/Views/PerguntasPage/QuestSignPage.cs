/*
 * Shows a signature question bound to a new QuestSignViewModel; on close the base close logic runs
 * first, then the context returns to the previous question.
 */
using MinhaQualidade.ViewModels;
using CyroTro.Qualidade.Views;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestSignPage:RMSQQuestSign
    {
        public QuestSignPage()
        {
            this.BindingContext = new ViewModels.PerguntasViewModel.QuestSignViewModel();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
