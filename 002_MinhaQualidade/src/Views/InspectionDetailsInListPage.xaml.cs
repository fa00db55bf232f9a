/*
 * Shows an inspection's questions in a list that can hide answered questions and later bring them
 * back in their starting order. The constructor records each question's starting position in
 * questionSlots along with a hidden flag, and RefreshInList uses those slots to remove items from
 * the view model's collection and reinsert them. Refresh requests come from the switch's Toggled
 * event or, while the page is shown, from "RefreshInListDetails" messages that carry the filter
 * value.
 */
using MinhaQualidade.ViewModels;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InspectionDetailsInListPage : ContentPage
    {
        public InspectionDetailsInListViewModel vm;
        /// <summary>
        /// Keyed by a question's index in the starting list; the bool is true while that question
        /// is removed from the collection.
        /// </summary>
        Dictionary<int, Tuple<RMSQBaseQuestViewModel, bool>> questionSlots = null;
        public InspectionDetailsInListPage(FormResposta formResposta, List<FormQuestao> listQuestoes)
        {
            InitializeComponent();
            vm = new InspectionDetailsInListViewModel(formResposta, listQuestoes);
            BindingContext = vm;

            questionSlots = new Dictionary<int, Tuple<RMSQBaseQuestViewModel, bool>>();
            foreach (var item in vm.ObservableCollectionQuestions)
            {
                // Slot keys run from 0 to n-1 in list order, so a slot's key also fixes where its
                // question is put back.
                questionSlots.Add(vm.ObservableCollectionQuestions.IndexOf(item), new Tuple<RMSQBaseQuestViewModel, bool>(item, false));
            }
        }

        private void switchOnlyNotOK_Toggled(object sender, ToggledEventArgs e)
        {
            // Turning the switch on hides answered questions (OnlyOK), and turning it off restores
            // them (All).
            RefreshInList(e.Value ? TipoFiltroInListEnum.OnlyOK : TipoFiltroInListEnum.All);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The subscription lives only while the page is visible, and the message payload must
            // be a TipoFiltroInListEnum or the cast throws.
            MessagingCenter.Subscribe<object>(this, "RefreshInListDetails", (param) =>
            {
                // A refresh changes the bound collection and the list's scroll position, so it is
                // marshalled to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    RefreshInList((TipoFiltroInListEnum)param);
                });
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<object>(this, "RefreshInListDetails");
        }

        /// <summary>
        /// None reads the switch's current state; OnlyOK hides answered questions, and
        /// any other value restores hidden ones.
        /// </summary>
        private void RefreshInList(TipoFiltroInListEnum tipoFiltro)
        {
            bool? IsToggled = null;
            if (tipoFiltro == TipoFiltroInListEnum.None)
            {
                IsToggled = switchOnlyNotOK.IsToggled;
            }
            else if (tipoFiltro == TipoFiltroInListEnum.OnlyOK)
            {
                IsToggled = true;
            }
            else
            {
                IsToggled = false;
            }

            // Hiding marks each answered question in the slot it had in the starting list, so
            // questions hidden earlier keep their own slots.
            if (IsToggled.Value)
            {
                var questoesRespondidas = vm.ObservableCollectionQuestions.Where(s => s.RespostaItem.QuestaoRespondida).ToList();

                foreach (var item in questoesRespondidas)
                {
                    // Finds the slot by reference to the question object rather than by its
                    // current position.
                    var index = questionSlots.FirstOrDefault(s => s.Value.Item1 == item).Key;
                    if (questionSlots.ContainsKey(index))
                        questionSlots[index] = new Tuple<RMSQBaseQuestViewModel, bool>(item, true);
                }

                // Removal runs as a second pass, after every slot is marked.
                foreach (var item in questoesRespondidas)
                {
                    vm.ObservableCollectionQuestions.Remove(item);
                }
            }
            else if (tipoFiltro != TipoFiltroInListEnum.None)
            {
                foreach (var item in questionSlots)
                {
                    if (item.Value.Item2)
                    {
                        // With slots taken in ascending key order, each earlier insert restores
                        // the positions that later keys rely on. For example, A,B,C,D with B and D
                        // hidden leaves A,C; B (key 1) is inserted at 1, giving A,B,C, and D (key
                        // 3, where 3+1<4 fails) is appended.
                        if (item.Key + 1 < questionSlots.Count && vm.ObservableCollectionQuestions.Count > 0)
                            vm.ObservableCollectionQuestions.Insert(item.Key, item.Value.Item1);
                        else
                            vm.ObservableCollectionQuestions.Add(item.Value.Item1);
                    }
                }

                // Re-marks the slot at each item's current position as shown, which clears the
                // hidden flags after a full restore.
                foreach (var item in vm.ObservableCollectionQuestions)
                {
                    var index = vm.ObservableCollectionQuestions.IndexOf(item);
                    if (questionSlots.ContainsKey(index))
                        questionSlots[index] = new Tuple<RMSQBaseQuestViewModel, bool>(item, false);
                }
            }

            // Only explicit filters scroll back to the first item; a None refresh keeps the
            // current scroll position.
            if (tipoFiltro != TipoFiltroInListEnum.None)
            {
                // Group index -1 means the list is not grouped; the scroll is animated.
                cllQuestions.ScrollTo(0, -1, ScrollToPosition.Start, true);
            }

        }
    }
}
