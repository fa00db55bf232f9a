/*
 * Shows an options question bound to a new QuestOptionsViewModel; closing runs the base close
 * logic, then asks the context to go back to the previous question.
 */
using CyroTro.Qualidade.Views;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestOptionsPage:RMSQQuestOptions
    {
        public QuestOptionsPage()
        {
            this.BindingContext = new ViewModels.PerguntasViewModel.QuestOptionsViewModel();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
