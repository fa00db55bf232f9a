/*
 * View model for the YorN question type. Its next action advances through the app context and
 * pushes the following question page or the finish page. The two tap handlers and the attachment
 * handler override the base only to call it unchanged.
 */
using System;
using System.Threading.Tasks;
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using CyroTro.Qualidade.Services;
using CyroTro.Qualidade.ViewModel;
using MinhaQualidade.ViewModels.PerguntasViewModel;
using MinhaQualidade.Views;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels.PerguntasViewModel
{
    public class QuestYorNViewModel : RMSQQuestYorNViewModel
    {
        public QuestYorNViewModel() : base()
        {

        }

        #region Commands
        public override async Task OnProximo_ClickedAsync()
        {
            if (await App.GetContexto().AvancarProximaQuestao())
            {
                var page = await App.GetContexto().GetPageQuestaoAsync();
                // Pages are pushed, not replaced, so each earlier question page stays on the
                // navigation stack.
                await Shell.Current.Navigation.PushAsync(page, true);
            }
            else
            {
                await Shell.Current.Navigation.PushAsync(new FinishQuestPage(), true);
            }

        }

        /// <summary>
        /// Both tap handlers only forward to the base implementation, which keeps its behavior as
        /// is.
        /// </summary>
        public override void OnNaoTapped()
        {
            base.OnNaoTapped();
        }

        public override void OnSimTapped()
        {
            base.OnSimTapped();
        }

        public override async void OnVisualizarAnexo(AttachFileModel model)
        {
            base.OnVisualizarAnexo(model);
        }

        #endregion
    }
}
