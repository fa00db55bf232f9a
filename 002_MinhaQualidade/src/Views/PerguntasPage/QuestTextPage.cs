/*
 * Shows a text question bound to a new QuestTextViewModel; closing runs the base close logic, then
 * asks the context to go back to the previous question.
 */
using CyroTro.Qualidade.Views;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestTextPage:RMSQQuestText
    {
        public QuestTextPage()
        {
            this.BindingContext = new ViewModels.PerguntasViewModel.QuestTextViewModel();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
