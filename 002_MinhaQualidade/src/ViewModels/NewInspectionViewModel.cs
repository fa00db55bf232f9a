/*
 * Collects what a new inspection needs (a name, a scheduling date, and project, form, task or
 * measurement-period lookups) and posts it to the sync service. Choosing a project copies its
 * company and project ids into the task and period lookups and then reruns the form handler. The
 * chosen form's category decides which of those two lookups is enabled and shown. Creating checks
 * the inputs again, shows a wait page, posts the answer record, then posts one category record
 * linked by the returned answer id. On success it shows a popup and clears every input.
 * CheckConnection sets HasConnection and IsExampleBase for binding.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

using CyroTro.ViewModels;
using CyroTro.Utils;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Services;
using CyroTro.Qualidade.Enums;
using Resources = MinhaQualidade.Resx.Resources;
using CyroTro;
using MinhaQualidade.Views;
using Xamarin.CommunityToolkit.UI.Views;

namespace MinhaQualidade.ViewModels
{
	public class NewInspectionViewModel : SOLRITRABaseViewModel
    {
        #region Atributos
        /// <summary>
        /// Set only by CheckConnection, and only true while a connection exists.
        /// </summary>
        private bool _IsExampleBase;
        private bool _HasConnection;
        /// <summary>
        /// Before any form is chosen the task flag is true and the period flag false;
        /// LookupForm_OnAfterSearch recomputes both from the form's categoryId.
        /// </summary>
        private bool _IsObjectTask = true;
        private bool _IsObjectPeriodoCnt = false;
        private string _InspectionName;
        /// <summary>
        /// Null until the user picks a date; the create button stays disabled while it is null.
        /// </summary>
        private DateTime? _SchedulingDate;
        #endregion

        #region Propriedades
        public bool IsExampleBase
        {
            get => _IsExampleBase;
            set
            {
                _IsExampleBase = value;
                OnPropertyChanged("IsExampleBase");
            }
        }
        public bool HasConnection
        {
            get => _HasConnection;
            set
            {
                _HasConnection = value;
                OnPropertyChanged("HasConnection");
            }
        }

        public string InspectionName
        {
            get => _InspectionName;
            set
            {
                _InspectionName = value;
                OnPropertyChanged("InspectionName");
                // Uses CreateCommand, so this setter relies on the constructor having assigned the
                // command before any value is set.
                CreateCommand.ChangeCanExecute();
            }
        }

        public DateTime? SchedulingDate
        {
            get => _SchedulingDate;
            set
            {
                _SchedulingDate = value;
                OnPropertyChanged("SchedulingDate");
                CreateCommand.ChangeCanExecute();
            }
        }

        public DateTime Today { get; set; } = DateTime.Today;

        /// <summary>
        /// Replaced by the service's response after posting, so it holds the server-side answerId;
        /// the popup reads it and ClearValues resets it.
        /// </summary>
        public FormResposta FormResposta { get; set; }
        public FormCategoriaTarefaModel FormTarefa { get; set; }
        public FormCategoriaMedicaoModel FormMedicao { get; set; }

        public Command CreateCommand { get; }
        public SOLRITRALookupViewModel LookupProject { get; set; }
        public SOLRITRALookupViewModel LookupForm { get; set; }
        public SOLRITRALookupViewModel LookupTask { get; set; }
        public SOLRITRALookupViewModel LookupPeriodContract { get; set; }
        #endregion

        public NewInspectionViewModel()
        {
            // The lookups are built before the command because CanExecuteCreateCommand reads their
            // KeyId values.
            CreateObjsLookup();

            CreateCommand = new Command(CreateInspection, CanExecuteCreateCommand);
            // Broadcasts the pair (true, false), which matches the starting values of the task and
            // period flags.
            MessagingCenter.Send(new Tuple<bool, bool>(true, false), "SetStatusTaskAndPeriodContract");
        }

        #region Métodos
        /// <summary>
        /// Preenche os lookups
        /// </summary>
        private void CreateObjsLookup()
        {
            #region Projeto
            LookupProject = new SOLRITRALookupViewModel()
            {
                CaptionFieldSearch = Resources.Projeto,
                KeyTypeSearch = (int)TipoPesquisaLookupEnum.Projeto
            };
            this.LookupProject.OnAfterSearch += LookupProject_OnAfterSearch;
            #endregion

            #region Formularios
            LookupForm = new SOLRITRALookupViewModel()
            {
                CaptionFieldSearch = Resources.Formulario,
                KeyTypeSearch = (int)TipoPesquisaLookupEnum.Formulario
            };
            this.LookupForm.OnAfterSearch += LookupForm_OnAfterSearch;
            #endregion

            #region Objeto de Inspeção
            // Starts visible but disabled, with the inspection-object caption, until a project and
            // a task-category form are both chosen; its validate handler can veto a pick.
            LookupTask = new SOLRITRALookupViewModel()
            {
                CaptionFieldSearch = Resources.LabelObjetoInsecao,
                KeyTypeSearch = (int)TipoPesquisaLookupEnum.Tarefa,
                IsEnabledLookup = false,
                IsVisibleLookup = true
            };
            this.LookupTask.OnValidateAfterSearch += LookupTask_OnValidateAfterSearch;
            #endregion

            #region Medição
            // Starts hidden and disabled, and has no event handler of its own; only
            // LookupForm_OnAfterSearch changes its state.
            LookupPeriodContract = new SOLRITRALookupViewModel()
            {
                CaptionFieldSearch = Resources.LabelMedicao,
                KeyTypeSearch = (int)TipoPesquisaLookupEnum.Contrato,
                IsEnabledLookup = false,
                IsVisibleLookup = false
            };
            #endregion
        }
        /// <summary>
        /// Sender is the candidate task; any pick whose service field is not 1 is refused. e.Cancel
        /// is set before the first await, so the raiser already sees it when this async void
        /// handler returns; the alert follows afterwards.
        /// </summary>
        private async void LookupTask_OnValidateAfterSearch(object sender, CancelEventArgs e)
        {
            var tarefa = ((TaskModel)sender);
            if (tarefa.service != 1)
            {
                e.Cancel = true;
                await Shell.Current.DisplayAlert(Resources.MsgAtencao, Resources.MsgSelecioneApenasTrfServico, Resources.OK);
            }
        }

        /// <summary>
        /// A cleared project resets both ids to 0. For example, a project with companyId 3 and
        /// projectId 12 gives both dependent lookups 3/12, and clearing it gives 0/0.
        /// </summary>
        private void LookupProject_OnAfterSearch(object sender, EventArgs e)
        {
            int iCompanyId = 0;
            int iProjectId = 0;

            if (LookupProject.LookupObject != null)
            {
                iCompanyId = ((Project)LookupProject.LookupObject).companyId;
                iProjectId = ((Project)LookupProject.LookupObject).projectId;
            }

            LookupTask.CompanyId = LookupPeriodContract.CompanyId = iCompanyId;
            LookupTask.ProjectId = LookupPeriodContract.ProjectId = iProjectId;
            // A form chosen before the project unlocks its task or period lookup now.
            LookupForm_OnAfterSearch(sender, e);
        }
        /// <summary>
        /// Both flags are recomputed even without a project, but the lookups open only when project
        /// and form are both set. A task-category form enables and shows the task lookup with the
        /// task caption and hides the period lookup. A form of any other category leaves both flags
        /// false, which keeps the create button disabled.
        /// </summary>
        private void LookupForm_OnAfterSearch(object sender, EventArgs e)
        {
            var projetoEFormularioEscolhidos = LookupProject.LookupObject != null && LookupForm.LookupObject != null;
            _IsObjectTask = LookupForm.LookupObject != null && ((Form)LookupForm.LookupObject).categoryId == (int)CategoriaFormEnum.Tarefa;
            _IsObjectPeriodoCnt = LookupForm.LookupObject != null && ((Form)LookupForm.LookupObject).categoryId == (int)CategoriaFormEnum.Contrato;

            if (projetoEFormularioEscolhidos)
            {
                #region Tarefa
                LookupTask.IsEnabledLookup = _IsObjectTask;
                LookupTask.IsVisibleLookup = _IsObjectTask;
                LookupTask.CaptionFieldSearch = _IsObjectTask ? Resources.LabelTarefa : Resources.LabelObjetoInsecao;
                #endregion

                #region Contrato
                LookupPeriodContract.IsEnabledLookup = _IsObjectPeriodoCnt;
                LookupPeriodContract.IsVisibleLookup = _IsObjectPeriodoCnt;
                #endregion
            }
            else
            {
                #region Reset lookup
                #region Tarefa
                // The reset branch also empties both selections, so a task or period chosen for an
                // earlier project or form cannot be reused.
                LookupTask.IsEnabledLookup = false;
                LookupTask.IsVisibleLookup = true;
                LookupTask.CaptionFieldSearch = Resources.LabelObjetoInsecao;
                #endregion

                #region Contrato
                LookupPeriodContract.IsEnabledLookup = false;
                LookupPeriodContract.IsVisibleLookup = false;
                #endregion

                LookupTask.ClearLookup();
                LookupPeriodContract.ClearLookup();
                #endregion
            }

            // A task or period left from another form no longer counts for the create button.
            CreateCommand.ChangeCanExecute();

        }

        /// <summary>
        /// Habilita o botão de criar, caso exista os valores necessários para a entidade FormResposta
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private bool CanExecuteCreateCommand(object arg) =>
            !string.IsNullOrEmpty(InspectionName) &&
            this.LookupProject.KeyId != null &&
            this.LookupForm.KeyId != null &&
            ((_IsObjectTask && this.LookupTask.KeyId != null) || (_IsObjectPeriodoCnt && this.LookupPeriodContract.KeyId != null)) &&
            this.SchedulingDate != null;

        /// <summary>
        /// Cria o objeto da nova inspeção
        /// </summary>
        /// <param name="obj"></param>
        private async void CreateInspection(object obj)
        {
            // The outer try handles the validation failures, which are thrown before the wait page
            // exists, so it only needs to show the message.
            try
            {
                // These checks use LookupObject, while the button's condition uses KeyId; each
                // failure surfaces its localized message through the outer catch.
                if (LookupProject.LookupObject == null)
                {
                    throw new Exception(Resources.MsgInformeProjeto);
                }

                if (LookupForm.LookupObject == null)
                {
                    throw new Exception(Resources.MsgInformeFormulario);
                }

                if (_IsObjectTask == true && LookupTask.LookupObject == null)
                {
                    throw new Exception(Resources.MsgInformeTarefa);
                }

                if (_IsObjectPeriodoCnt == true && LookupPeriodContract.LookupObject == null)
                {
                    throw new Exception(Resources.MsgInformeMedicao);
                }

                // From here the wait page is up. CreateSuccess removes it on success and the inner
                // catch removes it on failure.
                await SOLRITRAApplication.CreateWaitPage(Color.White, Resources.LabelCriandoInspecao, Shell.Current.CurrentPage);
                try
                {
                    #region FormResposta
                    FormResposta = new FormResposta();
                    FormResposta.formId = (int)LookupForm.KeyId;
                    FormResposta.description = InspectionName;
                    // Casting a null SchedulingDate would throw InvalidOperationException, which
                    // the inner catch turns into an alert.
                    FormResposta.dueDate = (DateTime)(SchedulingDate);
                    FormResposta.statusId = (int)FormRespostaStatusEnum.EmAndamento;
                    FormResposta.localDescription = LookupProject.KeyText;
                    FormResposta.userCode = SOLRITRAApplication.contexto.User;
                    // The posted object is replaced by the service result, whose answerId links
                    // the category record below. If this call throws, no category record is sent.
                    FormResposta = await SyncServiceAPI.SendFormAnswerPost(CyroTro.SOLRITRAApplication.contexto.User, App.CodSistema, CyroTro.SOLRITRAApplication.contexto.IdAplicativo, FormResposta);
                    #endregion

                    // Only one category record is sent; the create button needs one of the two
                    // flags set with its lookup chosen.
                    if (_IsObjectTask)
                    {
                        #region FormCategoriaTarefa
                        FormTarefa = new FormCategoriaTarefaModel();
                        FormTarefa.formId = (int)LookupForm.KeyId;
                        FormTarefa.answerId = FormResposta.answerId;
                        FormTarefa.companyId = ((Project)LookupProject.LookupObject).companyId;
                        FormTarefa.projectId = ((Project)LookupProject.LookupObject).projectId;
                        FormTarefa.taskId = ((TaskModel)LookupTask.LookupObject).taskId;
                        await SyncServiceAPI.SendFormCategoriaTarefaPost(CyroTro.SOLRITRAApplication.contexto.User, App.CodSistema, CyroTro.SOLRITRAApplication.contexto.IdAplicativo, FormTarefa);
                        #endregion

                        // Runs only after the category post completes, so a failure there skips
                        // the popup and the clearing.
                        CreateSuccess();
                    }
                    else if (_IsObjectPeriodoCnt)
                    {
                        #region FormCategoriaMedicao
                        FormMedicao = new FormCategoriaMedicaoModel();
                        FormMedicao.formId = (int)LookupForm.KeyId;
                        FormMedicao.answerId = FormResposta.answerId;
                        FormMedicao.companyId = ((Project)LookupProject.LookupObject).companyId;
                        FormMedicao.projectId = ((Project)LookupProject.LookupObject).projectId;
                        FormMedicao.contractId = ((PeriodContract)LookupPeriodContract.LookupObject).contractId;
                        FormMedicao.classification = ((PeriodContract)LookupPeriodContract.LookupObject).classification;
                        FormMedicao.measurePeriod = ((PeriodContract)LookupPeriodContract.LookupObject).period;
                        await SyncServiceAPI.SendFormCategoriaMedicaoPost(CyroTro.SOLRITRAApplication.contexto.User, App.CodSistema, CyroTro.SOLRITRAApplication.contexto.IdAplicativo, FormMedicao);
                        #endregion

                        CreateSuccess();
                    }
                }
                catch (Exception ex)
                {
                    // The answer record may already have been posted when a category post fails
                    // here; only the wait page and an alert are handled.
                    SOLRITRAApplication.DestroiWaitPage(Shell.Current.CurrentPage);
                    await Shell.Current.DisplayAlert(Resources.MsgAtencao, ex.Message, Resources.OK);
                }

            }
            catch (Exception ex)
            {
                // Reached for the validation messages above and for a failure while creating the
                // wait page.
                await Shell.Current.DisplayAlert(Resources.MsgAtencao, ex.Message, Resources.OK);
            }
        }

        private void CreateSuccess()
        {
            // The popup takes the current FormResposta now, before ClearValues later sets the
            // field to null inside the main-thread callback.
            var InspectionSuccess = new InspectionCreatedPopUp(FormResposta);

            // UI work runs on the main thread in a fixed order: remove the wait page, await the
            // popup, then clear the inputs.
            Device.BeginInvokeOnMainThread(async () =>
            {
                SOLRITRAApplication.DestroiWaitPage(Shell.Current.CurrentPage);
                await SOLRITRAApplication.CreatePopupPage(InspectionSuccess);
                ClearValues();
            });
        }

        /// <summary>
        /// Limpa todas as entradas de dados da página
        /// </summary>
        private void ClearValues()
        {
            // The name and date are cleared through their properties, so bindings are notified and
            // the create button is re-evaluated.
            InspectionName = null;
            LookupProject.LookupObject = null;
            LookupForm.LookupObject = null;
            LookupTask.LookupObject = null;
            LookupPeriodContract.LookupObject = null;
            SchedulingDate = null;

            FormResposta = null;
            FormTarefa = null;
            FormMedicao = null;
        }

        /// <summary>
        /// Verifica se existe conexão com a Internet
        /// </summary>
        public bool CheckConnection()
        {
            // The example-base setting is read only when online; offline it is forced to false.
            // The method returns true in both cases.
            if (SOLRITRAConnectivity.ExisteConexaoInternet())
            {
                HasConnection = true;
                IsExampleBase = CheckIsExBase();
            }
            else
            {
                HasConnection = false;
                IsExampleBase = false;
            }
            return true;
        }

        /// <summary>
        /// Verifica se está na Base de exemplo
        /// </summary>
        public bool CheckIsExBase() => SOLRITRAApplication.GetConfigLib().IsBaseExemplo;
        #endregion
    }
}
