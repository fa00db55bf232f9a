/*
 * Builds the compact view that shows a whole inspection answer on one screen. The constructor
 * creates one type-specific question view model per question, numbers them in order and binds each
 * to the same FormResposta. While each one is constructed, the shared context's indiceQuestaoAtual
 * is pointed at that question's index, then restored to its saved value. Every question view model
 * raises OnAfterSetRespostaItem, which re-queries whether FinishInListCommand can run. Finishing
 * is handed to a new FinishQuestViewModel, and showing the questions in sequence is handed to the
 * app.
 */
using MinhaQualidade.ViewModels.PerguntasViewModel;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.ViewModel;
using CyroTro.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using MinhaQualidade.Resx;

namespace MinhaQualidade.ViewModels
{
    public class InspectionDetailsInListViewModel : SOLRITRABaseViewModel
    {
        #region Properties

        public FormResposta FormRespostaCurrent { get; set; }
        public ObservableCollection<RMSQBaseQuestViewModel> ObservableCollectionQuestions
        {
            get => _observableCollectionQuestions;
            set
            {
                _observableCollectionQuestions = value;
                OnPropertyChanged(nameof(ObservableCollectionQuestions));
            }
        }
        private ObservableCollection<RMSQBaseQuestViewModel> _observableCollectionQuestions = new ObservableCollection<RMSQBaseQuestViewModel>();
        public Command ShowInSequenceCommand { get; }
        public Command FinishInListCommand { get; }
        /// <summary>
        /// This default is replaced in the constructor by the close or finish label.
        /// </summary>
        public string TextButtonFinish { get; set; } = Resources.LabelFinalizarInspecaoM;
        public bool showYN { get; set; }
        #endregion

        public InspectionDetailsInListViewModel(FormResposta formResposta, List<FormQuestao> listQuestoes)
        {
            this.showYN = false;
            FormRespostaCurrent = formResposta;
            // A read-only answer shows the close label, but it still runs the same finish command.
            TextButtonFinish = FormRespostaCurrent.isReadOnly ? Resources.LabelFecharM : Resources.LabelFinalizarInspecaoM;
            ShowInSequenceCommand = new Command(OnShowInSequenceCommand);
            // Enabled only while CanExecuteFinishCommand holds; it is re-checked through
            // OnAfterSetRespostaItemEvent.
            FinishInListCommand = new Command(OnFinishInList_Clicked, CanExecuteFinishCommand);
            
            // Saved so the shared index can be restored after each question is built.
            var indiceOriginal = App.GetContexto().indiceQuestaoAtual;

            var indice = 0;

            foreach (var item in listQuestoes)
            {
                RMSQBaseQuestViewModel formViewModel = null;
                App.GetContexto().indiceQuestaoAtual = indice;
                // Question types that match no case leave formViewModel null, and that question is
                // skipped.
                switch ((TipoControleEnum)item.typeId)
                {
                    case TipoControleEnum.SimOuNao:
                        formViewModel = new QuestYorNViewModel();
                        break;
                    case TipoControleEnum.Data:
                        formViewModel = new QuestDateViewModel();
                        break;
                    case TipoControleEnum.ValorDecimal:
                        formViewModel = new QuestQuantViewModel();
                        break;
                    case TipoControleEnum.ComboBox:
                        formViewModel = new QuestComboBoxViewModel();
                        break;
                    case TipoControleEnum.RadioButton:
                        formViewModel = new QuestRadioViewModel();
                        break;
                    case TipoControleEnum.MultiplaEscolha:
                        formViewModel = new QuestOptionsViewModel();
                        break;
                    case TipoControleEnum.QRCode:
                        formViewModel = new QuestQRCodeViewModel();
                        break;
                    case TipoControleEnum.CodigoBarras:
                        formViewModel = new QuestBarCodeViewModel();
                        break;
                    case TipoControleEnum.Assinatura:
                        formViewModel = new QuestSignViewModel();
                        break;
                    case TipoControleEnum.Texto:
                        formViewModel = new QuestTextViewModel();
                        break;
                }
                if (formViewModel != null)
                {
                    formViewModel.IsCompactQuestion = true;
                    formViewModel.ControlType = (TipoControleEnum)item.typeId;
                    formViewModel.Resposta = FormRespostaCurrent;
                    formViewModel.indiceQuestao = indice;
                    formViewModel.OnAfterSetRespostaItem += OnAfterSetRespostaItemEvent;
                    ObservableCollectionQuestions.Add(formViewModel);
                    // The index grows only for added questions, so indices are positions in
                    // ObservableCollectionQuestions. For types [SimOuNao, unknown, Texto], the
                    // first and third get 0 and 1, and the skipped one is never added.
                    indice++;
                }
                // Restored on every pass, so after the loop the context holds its original index
                // again.
                App.GetContexto().indiceQuestaoAtual = indiceOriginal;
            }
        }

        public virtual async void OnShowInSequenceCommand(object model)
        {
            await App.GetApp().ShowInSequence(FormRespostaCurrent);
        }

        public async void OnFinishInList_Clicked()
        {
            try
            {
                var viewModel = new FinishQuestViewModel();
                // Exceptions that escape Execute are shown as an alert with their message.
                viewModel.FinalizarCommand.Execute(null);
            }
            catch (Exception e)
            {
                await Shell.Current.CurrentPage.DisplayAlert(Resources.Informacao, e.Message, Resources.OK);
            }
            
        }

        protected bool CanExecuteFinishCommand()
        {
            // Finishing is allowed when no answered item fails CanItemFinish, which includes an
            // empty listQuestoesRespostas.
            return FormRespostaCurrent.listQuestoesRespostas.FirstOrDefault(x => !x.CanItemFinish()) == null;
        }

        private void OnAfterSetRespostaItemEvent(object sender, EventArgs e)
        {
            // Makes bound controls re-read CanExecuteFinishCommand after any answer changes.
            FinishInListCommand.ChangeCanExecute();
        }
    }
}
