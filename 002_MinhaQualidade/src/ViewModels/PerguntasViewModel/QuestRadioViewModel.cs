/*
 * Radio-button question view model. Its next action is routed through the app context, pushing the
 * next question page or the finish page, and attachment viewing is left to the base class.
 */
using System;
using System.Threading.Tasks;
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using CyroTro.Qualidade.Services;
using CyroTro.Qualidade.ViewModel;
using MinhaQualidade.Models;
using MinhaQualidade.Views;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels.PerguntasViewModel
{
    public class QuestRadioViewModel : RMSQQuestRadioViewModel
    {
        #region Commands
        public override async Task OnProximo_ClickedAsync()
        {
            // The page is requested only after a successful advance. GetPageQuestaoAsync takes no
            // argument, so it works from the context's state as AvancarProximaQuestao left it.
            if (await App.GetContexto().AvancarProximaQuestao())
            {
                var page = await App.GetContexto().GetPageQuestaoAsync();
                await Shell.Current.Navigation.PushAsync(page, true);
            }
            else
            {
                await Shell.Current.Navigation.PushAsync(new FinishQuestPage(), true);
            }

        }

        public override async void OnVisualizarAnexo(AttachFileModel model)
        {
            base.OnVisualizarAnexo(model);
        }

        #endregion

        #region Contructor
        public QuestRadioViewModel() { }
        #endregion
    }
}
