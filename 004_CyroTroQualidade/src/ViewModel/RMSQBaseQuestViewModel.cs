/*
 * Holds the shared state and commands for one questionnaire question screen. Setting indiceQuestao
 * pulls three things from RMSQApplication's context: the question, the answer form and the
 * matching answer item, and the view binds to them. The current answer item is watched for
 * changes; each change re-queries the Proximo command, raises OnAfterSetRespostaItem and reaches
 * the subclass hook OnRespostaItemPropertyChanged. Attachments live in ListAttachFiles, which
 * LoadAttachFiles rebuilds from the attachment repository, with an add-button placeholder of
 * typeId -1 while the answer is editable. The attach, view, delete and compact-edit popups all
 * feed back through LoadAttachFiles or SaveRespostaItemCompact.
 */
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Services;
using CyroTro.Utils;
using CyroTro.ViewModels;
using CyroTro.Qualidade.Views.UserControl.InList;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using CyroTro.Repository;
using System.IO;
using CyroTro.Views;

namespace CyroTro.Qualidade.ViewModel
{
    /// <summary>
    /// Subclasses add their own answer check by overriding CanExecuteProximoCommand. Every subclass
    /// in these files calls the base check only for mandatory questions, so the evidence and
    /// observation rules here apply only then.
    /// </summary>
    public abstract class RMSQBaseQuestViewModel : SOLRITRABaseViewModel
    {
        /// <summary>
        /// Called last by RespostaItem_PropertyChanged, after the shared handling, for every
        /// property change of the current answer item.
        /// </summary>
        protected abstract void OnRespostaItemPropertyChanged(object sender, PropertyChangedEventArgs e);

        private int _indiceQuestao;
        /// <summary>
        /// Zero-based position in the context's question list; index 0 shows as PerguntaAtual 1. If
        /// the context returns no question for the index, QuestaoAtual becomes null while Resposta,
        /// PerguntaAtual and RespostaItem keep their previous values. TotalPerguntas is refreshed
        /// either way.
        /// </summary>
        public int indiceQuestao
        {
            get { return _indiceQuestao; }
            set
            {
                _indiceQuestao = value;
                this.QuestaoAtual = RMSQApplication.GetContexto().GetQuestao(indiceQuestao);

                if (this.QuestaoAtual != null)
                {
                    this.Resposta = RMSQApplication.GetContexto().RespostaAtual;
                    this.PerguntaAtual = _indiceQuestao + 1;

                    // Matches the item by questionId. Find yields null when nothing matches, and
                    // the null-conditional yields null when Resposta is null; either way the
                    // previous item is unhooked.
                    this.RespostaItem = this.Resposta?.listQuestoesRespostas.Find(p => p.questionId == this.QuestaoAtual.questionId);
                }
                this.TotalPerguntas = RMSQApplication.GetContexto().GetTotalQuestoes();
            }
        }

        private FormQuestao _QuestaoAtual;
        public FormQuestao QuestaoAtual
        {
            get
            {
                return this._QuestaoAtual;
            }
            set
            {
                this._QuestaoAtual = value;
                OnPropertyChanged("QuestaoAtual");
            }
        }

        private FormRespostaItem _RespostaItem;
        public FormRespostaItem RespostaItem
        {
            get
            {
                return this._RespostaItem;
            }
            set
            {
                // The handler leaves the previous item first, so an item notifies this view model
                // once, and only while it is the current one.
                if (this._RespostaItem != null)
                    this._RespostaItem.PropertyChanged -= RespostaItem_PropertyChanged;
                this._RespostaItem = value;

                if (this._RespostaItem != null)
                {
                    this._RespostaItem.PropertyChanged += RespostaItem_PropertyChanged;
                }

                OnPropertyChanged("RespostaItem");
            }
        }

        private FormResposta _Resposta;
        public FormResposta Resposta
        {
            get
            {
                return this._Resposta;
            }
            set
            {
                this._Resposta = value;
                OnPropertyChanged("Resposta");
            }
        }

        private int _TotalPerguntas;
        public int TotalPerguntas
        {
            get
            {
                return this._TotalPerguntas;
            }
            set
            {
                this._TotalPerguntas = value;
                OnPropertyChanged("TotalPerguntas");
            }
        }

        private int _PerguntaAtual;
        public int PerguntaAtual
        {
            get
            {
                return this._PerguntaAtual;
            }
            set
            {
                _PerguntaAtual = value;
                OnPropertyChanged("PerguntaAtual");
            }
        }

        private bool _IsObservacaoHabilitada;
        /// <summary>
        /// Reads true for read-only answers whatever is stored, so the observation area stays open
        /// there. The setter also raises the icon properties that depend on this flag.
        /// </summary>
        public bool IsObservacaoHabilitada
        {
            get
            {
                if (this.QuestionIsReadOnly)
                {
                    return true;
                }
                return this._IsObservacaoHabilitada;
            }
            set
            {
                this._IsObservacaoHabilitada = value;
                OnPropertyChanged("IsObservacaoHabilitada");
                OnPropertyChanged("ShowMandatoryObsIcon");
                OnPropertyChanged("ShowMandatoryQuestionIcon");
                if (this.RespostaItem != null)
                {
                    // Assigning these item properties their current values re-runs the item's own
                    // setters, so any notification they raise fires again after this flag changes.
                    this.RespostaItem.QuestaoRespondida = this.RespostaItem.QuestaoRespondida;
                    this.RespostaItem.BorderColorQuestionCompact = this.RespostaItem.BorderColorQuestionCompact;
                }
            }
        }

        public bool QuestionIsReadOnly => this.Resposta != null && this.Resposta.isReadOnly;

        private bool _HasAttachedFiles;
        /// <summary>
        /// Like IsObservacaoHabilitada, reads true for read-only answers; LoadAttachFiles sets the
        /// stored value from the attachment count.
        /// </summary>
        public bool HasAttachedFiles
        {
            get
            {
                if (this.QuestionIsReadOnly)
                {
                    return true;
                }
                return this._HasAttachedFiles;
            }
            set
            {
                this._HasAttachedFiles = value;
                OnPropertyChanged("HasAttachedFiles");
                OnPropertyChanged("ShowMandatoryAttachedIcon");
                OnPropertyChanged("ShowMandatoryQuestionIcon");
                if (this.RespostaItem != null)
                {
                    this.RespostaItem.QuestaoRespondida = this.RespostaItem.QuestaoRespondida;
                    this.RespostaItem.BorderColorQuestionCompact = this.RespostaItem.BorderColorQuestionCompact;
                }
            }
        }

        public bool ShowMandatoryQuestionIcon
        {
            get
            {
                // True only when a question and an item are loaded, the question is mandatory and
                // the item reports itself unanswered.
                return QuestaoAtual != null && this.RespostaItem != null && (this.QuestaoAtual.mandatory == true) && (!this.RespostaItem.IsRespondido());
            }
        }

        /// <summary>
        /// Reads QuestaoAtual directly, so it assumes a question is loaded.
        /// </summary>
        public bool ShowMandatoryAttachedIcon 
            => 
            this.QuestaoAtual.evidenceImageMandatory && !this.HasAttachedFiles;

        public bool ShowMandatoryObsIcon
            =>
            this.QuestaoAtual.observationMandatory && !this.IsObservacaoHabilitada;

        ObservableCollection<AttachFileModel> _listAttachFiles;
        public ObservableCollection<AttachFileModel> ListAttachFiles
        {
            get { return _listAttachFiles; }
            set
            {
                _listAttachFiles = value;
                OnPropertyChanged("ListAttachFiles");
            }
        }

        public TipoControleEnum ControlType { get; set; }

        public bool IsCompactQuestion { get; set; }

        /// <summary>
        /// Raised with null sender and arguments whenever an answer field, the observation or the
        /// attachment list changes.
        /// </summary>
        public event EventHandler OnAfterSetRespostaItem;

        /// <summary>
        /// The commands are created before indiceQuestao is assigned, so the answer item hooked
        /// during that assignment can already reach ProximoCommand. The collection handler is
        /// attached after the question has been loaded.
        /// </summary>
        public RMSQBaseQuestViewModel() : base()
        {
            this._listAttachFiles = new ObservableCollection<AttachFileModel>();
            this.Title = RMSQApplication.GetContexto().RespostaAtual?.localDescription;

            // Proximo is enabled only while CanExecuteProximoCommand passes; the item and
            // attachment handlers call ChangeCanExecute to re-query it.
            this.ProximoCommand = new Command(
             async () =>
                    await OnProximo_ClickedAsync(),
            () => CanExecuteProximoCommand());

            this.ObservacaoCommand = new Command(
            OnObservacao_ClickedAsync);

            this.AttachCommand = new Command(
            OnAttachTapped);

            this.AttachedClickedCommand = new Command<Object>(OnAttachedClickedCommand);
            this.DeleteAttachCommand = new Command<Object>(OnDeleteAttachCommand);
            this.AttachRefreshCommand = new Command(LoadAttachFiles);
            this.ShowInListCommand = new Command<Object>(OnShowInListCommand);
            this.AttachedCompactClickedCommand = new Command<Object>(OnAttachedCompactClickedCommand);
            this.ObservacaoCompactClickedCommand = new Command<Object>(OnObservacaoCompactClickedCommand);
            this.ClosePopupPageCommand = new Command<Object>(OnClosePopupPageCommand);
           
            this.indiceQuestao = RMSQApplication.GetContexto().indiceQuestaoAtual;          

            // Every add, insert or remove in the attachment list, including those made by
            // LoadAttachFiles, re-queries Proximo and raises OnAfterSetRespostaItem.
            this.ListAttachFiles.CollectionChanged  += (object sender, NotifyCollectionChangedEventArgs e) =>
            {
                if (sender == this.ListAttachFiles)
                {
                    this.ProximoCommand.ChangeCanExecute();
                    OnAfterSetRespostaItem?.Invoke(null, null);
                }
            };
        }

        public virtual async void OnShowInListCommand(object model)
        {
            await ((RMSQApplication)SOLRITRAApplication.GetApplication()).ShowInList(RMSQApplication.GetContexto().RespostaAtual);
        }

        /// <summary>
        /// Read-only answers always pass. A mandatory evidence question needs more than one entry
        /// in ListAttachFiles, because the add-button placeholder takes one slot: [add button,
        /// photo] gives 2 and passes, while [add button] alone gives 1 and fails. A mandatory
        /// observation needs non-empty observation text. The signature view model is exempt from
        /// both rules.
        /// </summary>
        protected virtual bool CanExecuteProximoCommand()
        {
            if (this.QuestionIsReadOnly)
            {
                return true;
            }

            var validacaoCampos = true;

            if (this.QuestaoAtual.evidenceImage && this.QuestaoAtual.evidenceImageMandatory && !(this is RMSQQuestSignViewModel))
            {
                validacaoCampos = validacaoCampos && (this.ListAttachFiles.Count > 1);
            }

            if (this.QuestaoAtual.observation && this.QuestaoAtual.observationMandatory && !(this is RMSQQuestSignViewModel))
            {
                validacaoCampos = validacaoCampos && !string.IsNullOrEmpty(this.RespostaItem.observation);
            }

            return validacaoCampos;
        }

        /// <summary>
        /// Ignores events from any item other than the current one. Answer fields and the
        /// observation re-query Proximo and raise OnAfterSetRespostaItem. An observation change
        /// also reruns UpdateControles, so the observation flag follows the text. The subclass hook
        /// runs for every property.
        /// </summary>
        private void RespostaItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == this.RespostaItem)
            {
                if ((e.PropertyName == "answerInteger")
                    || (e.PropertyName == "answerDate")
                    || (e.PropertyName == "answerText")
                    || (e.PropertyName == "answerDecimal")
                    || (e.PropertyName == "observation"))
                {
                    this.ProximoCommand.ChangeCanExecute();
                    this.OnAfterSetRespostaItem?.Invoke(null, null);
                }

                if ((e.PropertyName == "observation"))
                {
                    this.UpdateControles();
                }

                this.OnRespostaItemPropertyChanged(sender, e);
            }
        } 

        /// <summary>
        /// Derives IsObservacaoHabilitada from whether the current item has observation text, with
        /// a missing item counting as none, and resets the item's compact border to white.
        /// </summary>
        public override void UpdateControles()
        {
            base.UpdateControles();
            this.IsObservacaoHabilitada = !string.IsNullOrEmpty(this.RespostaItem?.observation);

            if (this.RespostaItem != null)
            {
                this.RespostaItem.QuestaoRespondida = this.RespostaItem.QuestaoRespondida;
                this.RespostaItem.BorderColorQuestionCompact = Color.White;
            }
        }

        /// <summary>
        /// Busca a lista de anexos da questão
        /// </summary>
        public void LoadAttachFiles()
        {
            // Needs RespostaItem and Resposta loaded. ListAttachFiles is updated in place rather
            // than replaced, so the view keeps the same collection and sees only the differences.
            AttachFileRepository attachRepository = new AttachFileRepository();

            // Stored attachments are those whose idReferenceKey equals the item's IdSqlite. The
            // query's Result is read below, which waits for the query synchronously.
            Task<List<AttachFileModel>> listAttach = attachRepository.GetAllItems((x => x.idReferenceKey == this.RespostaItem.IdSqlite)).ToListAsync();

            // The typeId -1 placeholder is added at most once and only while the answer is
            // editable. The cleanup loop below never removes it.
            bool hasAddButton = this.ListAttachFiles.Where(p => p.typeId == -1 ).Any();

            if (!hasAddButton && !this.Resposta.isReadOnly)
            {
                this.ListAttachFiles.Add(new AttachFileModel() { typeId = -1 , sourceFile = "icon_plus", canDelete = false});
            }

            // listAnexos is emptied and refilled from storage on every call, whereas
            // ListAttachFiles only gains the entries it lacks, matched by IdSqlite.
            this.RespostaItem.listAnexos.Clear();

            if (listAttach.Result.Count > 0)
            {
                foreach (AttachFileModel att in listAttach.Result)
                {
                    this.RespostaItem.listAnexos.Add(att);

                    bool exists = this.ListAttachFiles.Where(p => p.IdSqlite == att.IdSqlite).Any();
                   
                    if (!exists)
                    {
                        // The file path is the default preview. Photo, video, document and audio
                        // types swap it for an icon name, and any other type keeps the path.
                        att.sourceFile = att.filePath;
                        switch ((AttachActionEnum)att.typeId)
                        {
                            case AttachActionEnum.TakePhoto:
                            case AttachActionEnum.GalleryImage:
                                att.sourceFile = "icon_picture_blue";
                                break;
                            case AttachActionEnum.TakeVideo:
                            case AttachActionEnum.GalleryVideo:
                                att.sourceFile = "icon_video_att_blue";
                                break;
                            case AttachActionEnum.Document:
                                att.sourceFile = "icon_document_blue";
                                break;
                            case AttachActionEnum.Audio:
                                att.sourceFile = "icon_microphone_blue";
                                break;
                        }
                        
                        att.canDelete = !this.Resposta.isReadOnly;

                        // Inserting at Count - 1 keeps the add button last in editable mode;
                        // read-only lists have no button, so entries are appended.
                        if (!this.Resposta.isReadOnly)
                        {
                            this.ListAttachFiles.Insert(this.ListAttachFiles.Count - 1, att);
                        }
                        else
                        {
                            this.ListAttachFiles.Add(att);
                        }
                    }
                }

                
            }

            // Iterates over a snapshot because entries are removed inside the loop. Entries no
            // longer in storage are dropped; the placeholder stays.
            foreach (AttachFileModel item in this.ListAttachFiles.ToArray())
            {
                if (item.typeId != -1 && !listAttach.Result.Exists(p => p.IdSqlite == item.IdSqlite))
                {
                    this.ListAttachFiles.Remove(item);
                }
            }

            // The placeholder is discounted in editable mode. Read-only with one file gives 1 >=
            // 1, true; editable with button plus one file gives 2 > 1, true; button alone gives
            // false.
            this.HasAttachedFiles = this.Resposta.isReadOnly ? (this.ListAttachFiles.Count >= 1) : (this.ListAttachFiles.Count > 1);

        }

        #region Commands

        public Command ProximoCommand { get; }
        public Command ObservacaoCommand { get; }

        public Command AttachCommand { get; }

        public Command AttachedClickedCommand { get; }

        public Command DeleteAttachCommand { get; }

        public Command AttachRefreshCommand { get; set; }

        public Command ShowInListCommand { get; }
        public Command AttachedCompactClickedCommand { get; }
        public Command ObservacaoCompactClickedCommand { get; }
        public Command ClosePopupPageCommand { get; }

        /// <summary>
        /// Does nothing at this level; it is virtual so derived view models can supply the step to
        /// the next question.
        /// </summary>
        public virtual async Task OnProximo_ClickedAsync()
        {

        }
             

        /// <summary>
        /// Toggles the stored flag; for read-only answers the getter still reads true.
        /// </summary>
        public virtual void OnObservacao_ClickedAsync()
        {
            this.IsObservacaoHabilitada = !this.IsObservacaoHabilitada;
        }

        public virtual async void OnAttachTapped()
        {
            if (!this.Resposta.isReadOnly)
            {
                await this.LoadAttachPopupPage();
            }
        }

        /// <summary>
        /// A negative typeId marks the add-button placeholder, which opens the attach popup; a real
        /// attachment opens its viewer.
        /// </summary>
        public virtual async void OnAttachedClickedCommand(Object model)
        {
            if (((AttachFileModel)model).typeId < 0)
            {
                await LoadAttachPopupPage();
            }
            else
            {
                OnVisualizarAnexo((AttachFileModel)model);
            }
        }

        /// <summary>
        /// Checks for an open popup by name first, so repeated taps don't stack a second copy; the
        /// other popup openers use the same guard.
        /// </summary>
        public virtual async void OnAttachedCompactClickedCommand(Object model)
        {
            if (!await SOLRITRAApplication.HasPopupPageOpen("LayoutAnexarEvidenciaCompactPopupPage"))
            {
                await SOLRITRAApplication.CreatePopupPage(new LayoutAnexarEvidenciaCompactPopupPage(this));
            }
        }

        public virtual async void OnObservacaoCompactClickedCommand(Object model)
        {
            if (!await SOLRITRAApplication.HasPopupPageOpen("LayoutPerguntasObsCompactPopupPage"))
            {
                await SOLRITRAApplication.CreatePopupPage(new LayoutPerguntasObsCompactPopupPage(this));
            }
        }

        /// <summary>
        /// Saves the compact answer before closing; the argument's string form is the name of the
        /// popup to destroy.
        /// </summary>
        public async void OnClosePopupPageCommand(object popupPageName)
        {
            await this.SaveRespostaItemCompact();
            await SOLRITRAApplication.DestroyPopupPage(popupPageName.ToString());
        }

        /// <summary>
        /// Documents open outside the app as PDF through the launcher. Audio, images and video open
        /// in a popup that receives the refresh and delete commands. Any other type does nothing.
        /// </summary>
        public virtual async void OnVisualizarAnexo(AttachFileModel model)
        {
            switch ((AttachActionEnum)model.typeId)
            {
                case AttachActionEnum.Audio:
                    await this.OpenPopUpView(model);
                    break;
                case AttachActionEnum.Document:
                    await this.OpenPDF(model);
                    break;
                case AttachActionEnum.TakePhoto:
                case AttachActionEnum.GalleryImage:
                    await this.OpenPopUpView(model);
                    break;
                case AttachActionEnum.TakeVideo:
                case AttachActionEnum.GalleryVideo:
                    await this.OpenPopUpView(model);
                    break;

            }
        }

        private async Task OpenPopUpView(AttachFileModel model)
        {
            await SOLRITRAApplication.CreatePopupPage(new SOLRITRAShowAttachPopUp(AttachRefreshCommand, DeleteAttachCommand, model));
        }

        private async Task OpenPDF(AttachFileModel model)
        {
            await Launcher.OpenAsync(new OpenFileRequest(Path.GetFileName(model.filePath), new ReadOnlyFile(model.filePath, "application/pdf")));

        }

        public virtual async void OnDeleteAttachCommand(object model)
        {
            if (!await SOLRITRAApplication.HasPopupPageOpen("SOLRITRADeleteAttachPopupPage"))
            {
                // The popup gets the chosen attachment. LoadAttachFiles is subscribed to
                // OnAferAttachCustom, so the list is rebuilt when that event fires.
                SOLRITRAAttachViewModel attViewModel = new SOLRITRAAttachViewModel(this.RespostaItem.IdSqlite);
                attViewModel.CurrentAttachFileModel = (AttachFileModel)model;
                attViewModel.OnAferAttachCustom += LoadAttachFiles;
                await SOLRITRAApplication.CreatePopupPage(new CyroTro.Views.SOLRITRADeleteAttachPopupPage(attViewModel));
            }
        }

        private async Task LoadAttachPopupPage()
        {
            if (!await SOLRITRAApplication.HasPopupPageOpen("SOLRITRAAttachPopupPage"))
            {
                SOLRITRAAttachViewModel attViewModel = new SOLRITRAAttachViewModel(this.RespostaItem.IdSqlite);
                attViewModel.OnAferAttachCustom += LoadAttachFiles;
                await SOLRITRAApplication.CreatePopupPage(new CyroTro.Views.SOLRITRAAttachPopupPage(attViewModel));
            }
        }

        /// <summary>
        /// Método responsável por salvar as respostas nas questões compactas
        /// </summary>
        public async Task SaveRespostaItemCompact()
        {
            // Runs only for compact, editable questions. The mandatory icons are re-raised before
            // the context saves this view model's answer.
            if (this.IsCompactQuestion && !this.QuestionIsReadOnly)
            {
                OnPropertyChanged("ShowMandatoryObsIcon");
                OnPropertyChanged("ShowMandatoryQuestionIcon");
                // Salvar Questão Atual Será invocado.
                await RMSQApplication.GetContexto().SalvarRespostaQuestaoCompact(this);
            }
        }
        #endregion
    }
}
