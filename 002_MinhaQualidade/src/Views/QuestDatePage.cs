/*
 * Date question page bound to a new QuestDateViewModel; closing it runs the base close handling
 * and then asks the app context to go back to the previous question.
 */
using System;
using MinhaQualidade.ViewModels;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class QuestDatePage : CyroTro.Qualidade.Views.RMSQQuestDate
    {
        public QuestDatePage() : base()
        {
            BindingContext = new QuestDateViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override async void OnClosePage()
        {
            base.OnClosePage();
            // Runs after the base close, so the context steps back only once the page's own close
            // handling has finished.
            await App.GetContexto().VoltarQuestaoAnterior();
        }
    }
}
