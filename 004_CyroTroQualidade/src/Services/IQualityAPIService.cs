using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyroTro.Models;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Services.ServiceClass;

namespace CyroTro.Qualidade.Services
{
    /// <summary>
    /// Server API contract. SyncServiceAPI wraps every member through a new QualityAPIService
    /// instance per call.
    /// </summary>
    public interface IQualityAPIService
    {
        /// <summary>
        /// Return server date
        /// </summary>
        /// <returns>ServerDate</returns>
        Task<ServerDate> GetServerDate();

        /// <summary>
        /// Get user info
        /// </summary>
        /// <param name="userCode"></param>
        /// <returns>SOLRITRAApiListagem<User></returns>
        Task<SOLRITRAApiListagem<User>> GetUser(string userCode);

        /// <summary>
        /// Gets a inspection forms
        /// </summary>
        /// <param name="paramApi"></param>
        /// <param name="listIdForm"></param>
        /// <param name="pageRequest"></param>
        /// <param name="pageSizeRequest"></param>
        /// <returns>SOLRITRAApiListagem<Form></returns>
        Task<SOLRITRAApiListagem<Form>> GetForms(FormParamsApiClass paramApi, List<int> listIdForm, int? pageRequest = null, int? pageSizeRequest = null);

        /// <summary>
        /// Gets a inspection answers
        /// </summary>
        /// <param name="paramApi"></param>
        /// <returns>SOLRITRAApiListagem<FormResposta></returns>
        Task<SOLRITRAApiListagem<FormResposta>> GetFormAnswers(FormParamsApiClass paramApi);

        /// <summary>
        /// Gets a inspection questions
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="referenceDate"></param>
        /// <param name="offset"></param>
        /// <param name="listIdForm"></param>
        /// <returns>SOLRITRAApiListagem<FormQuestao></returns>
        Task<SOLRITRAApiListagem<FormQuestao>> GetFormQuestion(string userCodeSync, string systemCode, int appId, DateTime? referenceDate, TimeSpan? offset, List<int> listIdForm);

        /// <summary>
        /// Gets a inspection questions items
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="referenceDate"></param>
        /// <param name="offset"></param>
        /// <param name="listIdForm"></param>
        /// <returns>SOLRITRAApiListagem<FormQuestaoItem></returns>
        Task<SOLRITRAApiListagem<FormQuestaoItem>> GetFormQuestionItems(string userCodeSync, string systemCode, int appId, DateTime? referenceDate, TimeSpan? offset, List<int> listIdForm);

        /// <summary>
        /// Gets a inspection answers items
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="listIdAnswer"></param>
        /// <returns>SOLRITRAApiListagem<FormRespostaItem></returns>
        Task<SOLRITRAApiListagem<FormRespostaItem>> GetFormAnswerItems(string userCodeSync, string systemCode, int appId, List<int> listIdAnswer);

        /// <summary>
        /// Gets a inspection answers items attachments
        /// </summary>
        /// <param name="answerId"></param>
        /// <param name="answerItemId"></param>
        /// <returns>SOLRITRAApiListagem<FormRespostaItemAttach> </returns>
        Task<SOLRITRAApiListagem<FormRespostaItemAttach>> GetFormAnswerItemsAttach(int answerId, int answerItemId);

        /// <summary>
        /// Send Form Answer Item
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formRespostaItem"></param>
        /// <returns>FormRespostaItem</returns>
        Task<FormRespostaItem> SendFormAnswerItem(string userCodeSync, string systemCode, int appId, FormRespostaItem formRespostaItem);

        /// <summary>
        /// Send Form Answer Attach Item
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="attItem"></param>
        /// <returns>void</returns>
        Task SendFormAnswerAttach(string userCodeSync, string systemCode, int appId, FormRespostaItemAttach attItem);

        /// <summary>
        /// Send Form Answer
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formResposta"></param>
        /// <returns>FormResposta</returns>
        Task<FormResposta> SendFormAnswer(string userCodeSync, string systemCode, int appId, FormResposta formResposta);

        /// <summary>
        /// Send Form Answer Post
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formResposta"></param>
        /// <returns>FormResposta</returns>
        Task<FormResposta> SendFormAnswerPost(string userCodeSync, string systemCode, int appId, FormResposta formResposta);

        /// <summary>
        /// Send Form Categoria Tarefa Post
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formCategoriaTarefaModel"></param>
        /// <returns>FormCategoriaTarefaModel</returns>
        Task<FormCategoriaTarefaModel> SendFormCategoriaTarefaPost(string userCodeSync, string systemCode, int appId, FormCategoriaTarefaModel formCategoriaTarefaModel);

        /// <summary>
        /// Send Form Categoria Medicao Post
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formCategoriaMedicaoModel"></param>
        /// <returns>FormCategoriaMedicaoModel</returns>
        Task<FormCategoriaMedicaoModel> SendFormCategoriaMedicaoPost(string userCodeSync, string systemCode, int appId, FormCategoriaMedicaoModel formCategoriaMedicaoModel);

        /// <summary>
        /// Gets a projects
        /// </summary>
        /// <param name="paramsExtras"></param>
        /// <param name="pageRequest"></param>
        /// <returns>SOLRITRAApiListagem<Project></returns>
        Task<SOLRITRAApiListagem<Project>> GetProjects(string paramsExtras, int? pageRequest = null);

        /// <summary>
        /// Gets a tasks
        /// </summary>
        /// <param name="paramsExtras"></param>
        /// <param name="pageRequest"></param>
        /// <returns>SOLRITRAApiListagem<TaskModel></returns>
        Task<SOLRITRAApiListagem<TaskModel>> GetTasks(string paramsExtras, int? pageRequest = null);

        /// <summary>
        /// Gets a peridos contrato
        /// </summary>
        /// <param name="paramsExtras"></param>
        /// <param name="pageRequest"></param>
        /// <returns>SOLRITRAApiListagem<PeriodContract></returns>
        Task<SOLRITRAApiListagem<PeriodContract>> GetPeriodsContract(string paramsExtras, int? pageRequest = null);

        /// <summary>
        /// ValidateRequirements
        /// </summary>
        /// <param name="consistirRequisitos"></param>
        /// <param name="encryptPass"></param>
        /// <returns>StatusReturnProcess</returns>
        Task<StatusReturnProcess> ValidateRequirements(FormConsistirRequisitos consistirRequisitos, string encryptPass);

        /// <summary>
        /// ValidateInspection
        /// </summary>
        /// <param name="consistirInspecao"></param>
        /// <returns>StatusReturnProcess</returns>
        Task<StatusReturnProcess> ValidateInspection(FormConsistirInspecao consistirInspecao);
    }
}
