/*
 * Keeps the home screen's list of the current user's open inspection answers and a smaller
 * carousel drawn from it, and reloads both after a sync. RefreshData sets IsRefreshList and runs
 * the app's automatic sync. If the Home page is still current when the sync calls back, it
 * executes RecarregaListagemCommand. That reload fetches rows through GetFormRespostas, merges
 * them into ListFormsRespostas, rebuilds the carousel with LoadItemsCarrossel, clears
 * IsRefreshList and raises OnListagemCarregada. PossuiVerificacoes follows the main list's count.
 * The start and continue commands pass the tapped FormResposta to the app or open the finish page.
 */
using MinhaQualidade.Repository;
using MinhaQualidade.Views;
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using CyroTro.Services;
using CyroTro.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels
{
    public class HomeViewModel : SOLRITRABaseViewModel
    {
        #region Var Define
        private bool _PossuiVerificacoes = true;
        private bool _IsRefreshList = true;
        private string _username;
        private bool _IsSwipeEnabled;
        /// <summary>
        /// Carousel items are taken from the main list by LoadItemsCarrossel. They are in-progress
        /// answers, or one not-started answer when none is in progress.
        /// </summary>
        private ObservableCollection<FormResposta> _listFormsRespostasCarrossel = new ObservableCollection<FormResposta>();
        private ObservableCollection<FormResposta> _listFormsRespostas = new ObservableCollection<FormResposta>();
        private ObservableCollection<FormQuestao> _ListFormQuestoes = new ObservableCollection<FormQuestao>();        
        #endregion

        #region Properties
        public Command ToolbarMenuCommand { get; }
        public Command RefreshCommand { get; }
        public Command RecarregaListagemCommand { get; }
        public Command SelectedItemCommand { get; }
        public Command IniciarInspecaoCommand { get; }
        public Command ContinuarOndeParouCommand { get; }

        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                OnPropertyChanged(nameof(Username));
            }
        }
        public bool PossuiVerificacoes 
        { 
            get => _PossuiVerificacoes;
            set
            {
                _PossuiVerificacoes = value;
                OnPropertyChanged(nameof(PossuiVerificacoes));
            }
        }
        public bool IsSwipeEnabled
        {
            get => _IsSwipeEnabled;
            set
            {
                _IsSwipeEnabled = value;

                OnPropertyChanged(nameof(IsSwipeEnabled));
            }
        }
        public bool IsRefreshList
        {
            get => _IsRefreshList;
            set
            {
                _IsRefreshList = value;
                // Re-evaluates swipe on every change. RecarregaListagem clears this flag only
                // after LoadItemsCarrossel, so the check sees the rebuilt carousel.
                CheckIsSwipeCarouselEnabled();
                OnPropertyChanged(nameof(IsRefreshList));
            }
        }

        /// <summary>
        /// HomePage.xaml shows the "Próximas verificações" caption while this is false; nothing
        /// sets it.
        /// </summary>
        public bool IsIndicatorLoadVisible { get; set; }

        public ObservableCollection<FormResposta> ListFormsRespostasCarrossel 
        { 
            get => _listFormsRespostasCarrossel;
            set => _listFormsRespostasCarrossel = value;
        }
        public ObservableCollection<FormResposta> ListFormsRespostas 
        { 
            get => _listFormsRespostas; 
            set => _listFormsRespostas = value; 
        }
        #endregion

        #region Eventos
        public event EventHandler OnListagemCarregada;
        #endregion

        public ObservableCollection<FormQuestao> ListFormQuestoes
        {
            get => _ListFormQuestoes;
            set
            {
                _ListFormQuestoes = value;
                OnPropertyChanged(nameof(ListFormQuestoes));
            }
        }

        public HomeViewModel()
        {
            // The carousel is still empty here, so the swipe check this triggers leaves
            // IsSwipeEnabled false.
            IsRefreshList = false;
            ListFormsRespostasCarrossel.Clear();
            ListFormsRespostas.Clear();
            IniciarInspecaoCommand = new Command(InicarInspeção);
            ContinuarOndeParouCommand = new Command(ContinuarOndeParou);
            ToolbarMenuCommand = new Command(ToolbarMenuCommandClicked);
            RefreshCommand = new Command(RefreshData);
            RecarregaListagemCommand = new Command(RecarregaListagem);
            // Hooked on the collection created by the field initializer, so every add and remove
            // on it updates PossuiVerificacoes.
            ListFormsRespostas.CollectionChanged += ListFormsRespostas_CollectionChanged;
            CheckIsSwipeCarouselEnabled();
        }

        private void ListFormsRespostas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PossuiVerificacoes = ListFormsRespostas.Any();
        }

        /// <summary>
        /// Merges fresh rows into the bound collections in place, so the views keep their items and
        /// only changed fields move. Rows no longer returned (finished, or deleted when the portal
        /// finished them) leave the list.
        /// </summary>
        private async void RecarregaListagem(object obj)
        {
            // A row is matched by the formId and answerId pair. For example, if the list holds
            // (1,10) and (1,11) and the fetch returns only (1,11), then (1,10) is removed. ToList
            // snapshots the matches, because removing from the collection while the Where still
            // enumerates it would throw.
            var listFormsRespostas = await GetFormRespostas();
            foreach (var item in ListFormsRespostas.Where(p => !listFormsRespostas.Any(n => n.formId == p.formId && n.answerId == p.answerId)).ToList())
                ListFormsRespostas.Remove(item);
            // Recomputed even when nothing was removed and no CollectionChanged fired.
            PossuiVerificacoes = ListFormsRespostas.Any();
            foreach (FormResposta item in listFormsRespostas)
            {
                // A matched row keeps its instance and its loaded form, and only answerDate,
                // statusId and status are copied onto it. Unmatched rows are appended at the end,
                // so they can sit after older rows whatever the query order.
                var itemCorrespondente = ListFormsRespostas.FirstOrDefault(p => p.formId == item.formId && p.answerId == item.answerId);
                if (itemCorrespondente != null)
                {
                    itemCorrespondente.answerDate = item.answerDate;
                    itemCorrespondente.statusId = item.statusId;
                    itemCorrespondente.status = item.status;
                }
                else
                    ListFormsRespostas.Add(item);
            }
            // Must run after the merge, since the carousel is built from the merged main list.
            LoadItemsCarrossel();
            IsRefreshList = false;
            // Subscribers are notified only after both lists are updated and IsRefreshList is
            // false.
            if (OnListagemCarregada != null)
                OnListagemCarregada(this, EventArgs.Empty);
        }

        private async void InicarInspeção(object obj)
        {
            // The command parameter must be a FormResposta, or the cast throws
            // InvalidCastException.
            var formResposta = (FormResposta)obj;
            await App.GetApp().IniciarInspecao(formResposta);
        }

        private async void ContinuarOndeParou(object obj)
        {
            var formResposta = (FormResposta)obj;
            // The form is loaded on demand when the answer arrives without one.
            if (formResposta.form == null)
                formResposta.form = await App.GetContexto().GetForm(formResposta.formId);
            // A null sequentialScript counts as sequential, and only an explicit false turns that
            // off.
            var roteiroSequencial = true;
            if(formResposta.form.sequentialScript.HasValue)
            {
                if (!formResposta.form.sequentialScript.Value)
                    roteiroSequencial = false;
            }
            // With percentualConcluido 0.995 and sequentialScript null, the answer is stored in
            // the context and FinishQuestPage is pushed. With sequentialScript false, or at 0.98,
            // ContinuarInspecao is called instead.
            if (formResposta.percentualConcluido >= 0.99 && roteiroSequencial)
            {
                App.GetContexto().RespostaAtual = formResposta;
                await Shell.Current.Navigation.PushAsync(new FinishQuestPage());
            }
            else
                await App.GetApp().ContinuarInspecao(formResposta);
        }

        private async void RefreshData()
        {
            IsRefreshList = true;
            // The reload runs only if HomePage is still current when the sync invokes this
            // callback.
            await App.GetApp().OnSincronismoAutomaticoAsync(() =>
            {
                if (Shell.Current.CurrentPage is HomePage)
                    RecarregaListagemCommand.Execute(null);
            });
        }

        private void LoadItemsCarrossel()
        {
            // Carousel items that no longer appear in the main list are dropped before the new
            // picks are merged in.
            foreach (var item in ListFormsRespostasCarrossel.Where(p => !ListFormsRespostas.Contains(p)).ToList())
                ListFormsRespostasCarrossel.Remove(item);
            // In-progress answers take priority; otherwise the first not-started one is shown, which
            // is the newest by creation date given the ordering in GetFormRespostas.
            var listEmAndamento = ListFormsRespostas.Where(p => p.statusId == (int)FormRespostaStatusEnum.EmAndamento);
            if (listEmAndamento.Any())
                AtualizaListagemCarrossel(listEmAndamento);
            else
            {
                var ultimaResposta = ListFormsRespostas.Where(p => p.statusId == (int)FormRespostaStatusEnum.NaoIniciado).FirstOrDefault();
                if (ultimaResposta != null)
                    AtualizaListagemCarrossel(new List<FormResposta>() {ultimaResposta });
            }
        }

        /// <summary>
        /// Same in-place merge by formId and answerId as the main list; LoadItemsCarrossel has
        /// already dropped the items that left it.
        /// </summary>
        private void AtualizaListagemCarrossel(IEnumerable<FormResposta> listFormsCarrossel)
        {
            foreach (var item in (listFormsCarrossel))
            {
                // Items are merged the same way. Carousel items missing from the passed list are
                // kept here.
                var itemCorrespondente = ListFormsRespostasCarrossel.FirstOrDefault(p => p.formId == item.formId && p.answerId == item.answerId);
                if (itemCorrespondente != null)
                {
                    itemCorrespondente.answerDate = item.answerDate;
                    itemCorrespondente.statusId = item.statusId;
                    itemCorrespondente.status = item.status;
                }
                else
                    ListFormsRespostasCarrossel.Add(item);
            }
        }

        private void ToolbarMenuCommandClicked(object obj)
        {            
            // Builds the popup here, on the main thread that runs the command; the push is queued
            // on it too.
            var popup = new ToolbarMenu();
            Device.BeginInvokeOnMainThread(async () => await Shell.Current.Navigation.PushPopupAsync(popup));
        }

        /// <summary>
        /// Returns the current user's unfinished, non-cloud answers, matched on userCode or
        /// userCodeGroup with a case-insensitive comparison via ToLower. They are ordered newest
        /// reccreatedon first, with ties broken by higher statusId first. Each row then gets its
        /// form and status text, awaited one row at a time, so the time this takes grows with the
        /// number of rows.
        /// </summary>
        public async Task<IEnumerable<FormResposta>> GetFormRespostas()
        {
            var currentUser = App.GetContexto().User;
            List<FormResposta> listFormRespostas = await (new FormRespostaRepository()).GetAllItems()
                .Where(x => x.statusId != (int)FormRespostaStatusEnum.Finalizado && !x.isCloud && (x.userCode.ToLower() == currentUser.ToLower() || x.userCodeGroup.ToLower() == currentUser.ToLower()))
                .OrderByDescending(p => p.reccreatedon)
                .ThenByDescending(t => t.statusId)
                .ToListAsync();
            foreach (FormResposta item in listFormRespostas)
            {
                item.form = await App.GetContexto().GetForm(item.formId);
                item.status = FormRespostaStatusService.GetStatus((FormRespostaStatusEnum)item.statusId);
            }
            return listFormRespostas;
        }

        /// <summary>
        /// Sets IsSwipeEnabled to true at two or more carousel items. Nothing in this class sets it
        /// back to false.
        /// </summary>
        private void CheckIsSwipeCarouselEnabled()
        {
            if(ListFormsRespostasCarrossel.Count > 1)
            {
                IsSwipeEnabled = true;
            }
        }
    }
}
