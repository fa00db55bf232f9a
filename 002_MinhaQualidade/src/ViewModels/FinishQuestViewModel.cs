/*
 * Drives the last screen of an inspection, with three ways out. Review restarts at the first
 * question. Save draft leaves after checking mandatory answers. Finish marks the answer finished,
 * saves it and removes it from the home lists. All three act on the Resposta taken from the
 * context at construction and reload the question list through the context, stopping if that comes
 * back null. RemoveQuestPages strips the stacked pages beneath, so the final pop lands on what is
 * left.
 */
using MinhaQualidade.Models;
using MinhaQualidade.Repository;
using MinhaQualidade.Resx;
using MinhaQualidade.Views;
using Plugin.InputKit.Shared.Controls;
using CyroTro;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Services;
using CyroTro.Qualidade.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class FinishQuestViewModel:RMSQFinishQuestViewModel
    {
        public FinishQuestViewModel():base()
        {
            // Holds the answer that was current at construction; if the context's RespostaAtual is
            // later replaced, review writes this one back before reloading questions.
            this.Resposta = App.GetContexto().RespostaAtual;
        }

        public override async void OnRevisar_ClickedAsync()
        {
            // Clearing first leaves only HomePage instances and this page, so the first-question
            // page inserted below is what the pop reveals.
            this.RemoveQuestPages();
            Contexto contexto = App.GetContexto();
            contexto.RespostaAtual = this.Resposta;
            contexto.ListFormQuestoes = await contexto.GetQuestoes(Resposta);

            if(contexto.ListFormQuestoes == null)
            {
                return;
            }

            contexto.indiceQuestaoAtual = 0;
            var questao = contexto.GetQuestaoAtual();
            // Matches the first question to its answer item by questionId; Find gives null if the
            // answer has no item for it.
            contexto.RespostaItem = Resposta.listQuestoesRespostas.Find(p => p.questionId == questao.questionId);
            ContentPage cp = await contexto.GetPageQuestaoAsync(contexto.indiceQuestaoAtual);
            Shell.Current.Navigation.InsertPageBefore(cp, Shell.Current.CurrentPage);
            await Shell.Current.Navigation.PopAsync(true);
        }

        /// <summary>
        /// Leaves without finalizing: a pending mandatory item blocks it, and on success the
        /// inspection flag is cleared and questions reloaded before the question pages go.
        /// </summary>
        public override async void OnSalvarRascunho_ClickedAsync()
        {
            if (await ValidatePendingQuestions())
            {
                Contexto contexto = App.GetContexto();
                SyncManager.IsUnderInspection = false;
                contexto.ListFormQuestoes = await App.GetContexto().GetQuestoes(Resposta);

                if (contexto.ListFormQuestoes == null)
                {
                    return;
                }

                this.RemoveQuestPages();
                await Shell.Current.Navigation.PopAsync(true);
            }
        }

        public override async void OnFinalizar_ClickedAsync()
        {
            Contexto contexto = App.GetContexto();
            // The flag is cleared before validation, so it stays cleared even when a pending
            // question stops the finish.
            SyncManager.IsUnderInspection = false;
            bool canFinish = false;
            bool finishNow = false;

            // An answer that is already read-only skips validation and saving; its pages are
            // closed without the finished alert.
            if (!Resposta.isReadOnly)
            {
                if (await ValidatePendingQuestions())
                {
                    canFinish = true;
                    contexto.ListFormQuestoes = await App.GetContexto().GetQuestoes(Resposta);

                    if (contexto.ListFormQuestoes == null)
                    {
                        return;
                    }

                    FormRespostaRepository formsRespostaRepository = new FormRespostaRepository();
                    // Setting isReadOnly here sends any later finish on this answer into the
                    // read-only branch.
                    Resposta.statusId = (int)FormRespostaStatusEnum.Finalizado;
                    Resposta.answerDate = DateTime.Now;
                    Resposta.recmodifiedon = DateTime.Now;
                    Resposta.isReadOnly = true;
                    Resposta.isFinishNotSync = true;

                    finishNow = true;
                    // The removals from the home lists run only after the save completes, and
                    // App.homePage's BindingContext must be a HomeViewModel for those casts.
                    await formsRespostaRepository.SaveAsync(Resposta);
                    ((HomeViewModel)App.homePage.BindingContext).ListFormsRespostas.Remove(Resposta);
                    ((HomeViewModel)App.homePage.BindingContext).ListFormsRespostasCarrossel.Remove(Resposta);
                }
            }
            else
            {
                canFinish = true;
            }

            if (canFinish)
            {
                this.RemoveQuestPages();

                // isReadOnly was just set to true on a finish, so finishNow is what shows the
                // alert then.
                if (!Resposta.isReadOnly || finishNow)
                {
                    await Shell.Current.CurrentPage.DisplayAlert(Resources.Informacao, Resources.FormularioFinalizado, Resources.OK);
                }

                await Shell.Current.Navigation.PopAsync(true);
            }
        }

        private async Task<bool> ValidatePendingQuestions()
        {
            // Below 0.99 only unanswered mandatory items block; e.g. 0.5 with only optional gaps
            // passes, and 0.995 skips the search entirely.
            if (Resposta.percentualConcluido < 0.99)
            {
                // Takes the last unanswered mandatory item; the message numbers it from 1, as the
                // question pages do.
                var fpendente = Resposta.listQuestoesRespostas.LastOrDefault(x => !x.IsRespondido() && x.formQuestao.mandatory == true);

                if (fpendente != null)
                {
                    await Shell.Current.CurrentPage.DisplayAlert(Resources.Informacao, string.Format(Resources.MsgQuestoesPendentes, Resposta.listQuestoesRespostas.IndexOf(fpendente) + 1), Resources.OK);
                    return false;
                }
            }
            return true;
        }

        void RemoveQuestPages()
        {
            // Keeps HomePage instances, the current page and null entries; ToList takes a copy so
            // RemovePage doesn't alter the sequence being iterated.
            List<Page> listToRemove = Shell.Current.Navigation.NavigationStack.Where(p => p as HomePage == null && p != Shell.Current.CurrentPage && p != null).ToList();

            foreach (Page p in listToRemove)
            {
                Shell.Current.Navigation.RemovePage(p);
            }
        }
    }
}
