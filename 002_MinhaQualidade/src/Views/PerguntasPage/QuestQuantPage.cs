/*
 * Shows a quantity question bound to a new QuestQuantViewModel; closing runs the base close logic,
 * then asks the context to go back to the previous question.
 */
using CyroTro.Qualidade.Views;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestQuantPage:RMSQQuestQuant
    {
        public QuestQuantPage()
        {
            this.BindingContext = new ViewModels.PerguntasViewModel.QuestQuantViewModel();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
