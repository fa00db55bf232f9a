/*
 * Shows a yes-or-no question bound to a new QuestYorNViewModel; closing runs the base close logic,
 * then asks the context to go back to the previous question.
 */
using CyroTro.Qualidade.Views;
using System;
using Xamarin.Forms;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestYorNPage:RMSQQuestYorNPage
    {
        public QuestYorNPage()
        {
            this.BindingContext = new ViewModels.PerguntasViewModel.QuestYorNViewModel();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
