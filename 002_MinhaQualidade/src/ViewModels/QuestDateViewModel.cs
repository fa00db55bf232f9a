/*
 * Moves on from a date question in a questionnaire. Next asks the context to advance, then pushes
 * either the page for the next question or the finish page.
 */
using MinhaQualidade.Models;
using MinhaQualidade.Views;
using CyroTro.Models;
using System;
using System.Threading.Tasks;
using MinhaQualidade.Services;
using CyroTro;
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.ViewModels
{
    public class QuestDateViewModel : RMSQQuestDateViewModel
    {
        public QuestDateViewModel() : base()
        {


        }

        public override async Task OnProximo_ClickedAsync()
        {
            var retorno = await App.GetContexto().AvancarProximaQuestao();

            if (retorno)
            {
                // The page comes from GetPageQuestaoAsync after the advance, so it is built for
                // the question the context now points to.
                ContentPage page = await App.GetContexto().GetPageQuestaoAsync();

                await Shell.Current.Navigation.PushAsync(page, true);
            }
            else
            {
                await Shell.Current.Navigation.PushAsync(new FinishQuestPage(), true);
            }

        }

        /// <summary>
        /// Only calls the base attachment viewer, without awaiting it.
        /// </summary>
        public override async void OnVisualizarAnexo(AttachFileModel model)
        {
            base.OnVisualizarAnexo(model);


        }

    }
}
