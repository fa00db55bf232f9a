using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using CyroTro.Models;
using CyroTro.Qualidade.Exceptions;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Services.ServiceClass;

namespace CyroTro.Qualidade.Services
{
    /// <summary>
    /// Static facade over IQualityAPIService. Every method builds a fresh QualityAPIService and
    /// forwards its arguments unchanged, so no client state carries over between calls and callers
    /// need no instance of their own.
    /// </summary>
    public class SyncServiceAPI
    {
        /// <summary>
        /// GetServerDate
        /// </summary>
        /// <returns>ServerDate</returns>
        public static async Task<ServerDate> GetServerDate()
        {
            // The cast to the interface makes the call bind to the IQualityAPIService member,
            // which matters if QualityAPIService implements any member explicitly.
            return await ((IQualityAPIService)new QualityAPIService()).GetServerDate();
        }

        /// <summary>
        /// GetUser
        /// </summary>
        /// <param name="userCode"></param>
        /// <returns>SOLRITRAApiListagem<User></returns>
        public static async Task<SOLRITRAApiListagem<User>> GetUser(string userCode)
        {
            return await ((IQualityAPIService)new QualityAPIService()).GetUser(userCode);
        }

        /// <summary>
        /// GetForms
        /// </summary>
        /// <param name="paramApi"></param>
        /// <param name="listIdForm"></param>
        /// <param name="pageRequest"></param>
        /// <param name="pageSizeRequest"></param>
        /// <returns>SOLRITRAApiListagem<Form></returns>
        public static async Task<SOLRITRAApiListagem<Form>> GetForms(FormParamsApiClass paramApi, List<int> listIdForm, int? pageRequest = null, int? pageSizeRequest = null)
        {
            // The page arguments default to null and pass through as null, so the decision on what
            // an omitted page or page size means is left to the service.
            return await ((IQualityAPIService)new QualityAPIService()).GetForms(paramApi, listIdForm, pageRequest, pageSizeRequest);
        }

        /// <summary>
        /// GetFormAnswers
        /// </summary>
        /// <param name="paramApi"></param>
        /// <returns>SOLRITRAApiListagem<FormResposta></returns>
        public static async Task<SOLRITRAApiListagem<FormResposta>> GetFormAnswers(FormParamsApiClass paramApi)
        {
            return await ((IQualityAPIService)new QualityAPIService()).GetFormAnswers(paramApi);
        }

        /// <summary>
        /// GetFormQuestion
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="referenceDate"></param>
        /// <param name="offset"></param>
        /// <param name="listIdForm"></param>
        /// <returns>SOLRITRAApiListagem<FormQuestao></returns>
        public static async Task<SOLRITRAApiListagem<FormQuestao>> GetFormQuestion(string userCodeSync, string systemCode, int appId, DateTime? referenceDate, TimeSpan? offset, List<int> listIdForm)
        {
            // referenceDate and offset stay nullable on the way through, and this wrapper adds no
            // default for either.
            return await ((IQualityAPIService)new QualityAPIService()).GetFormQuestion(userCodeSync, systemCode, appId, referenceDate, offset, listIdForm);
        }

        /// <summary>
        /// GetFormQuestionItems
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="referenceDate"></param>
        /// <param name="offset"></param>
        /// <param name="listIdForm"></param>
        /// <returns>SOLRITRAApiListagem<FormQuestaoItem></returns>
        public static async Task<SOLRITRAApiListagem<FormQuestaoItem>> GetFormQuestionItems(string userCodeSync, string systemCode, int appId, DateTime? referenceDate, TimeSpan? offset, List<int> listIdForm)
        {
            return await ((IQualityAPIService)new QualityAPIService()).GetFormQuestionItems(userCodeSync, systemCode, appId, referenceDate, offset, listIdForm);
        }

        /// <summary>
        /// GetFormAnswerItems
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="listIdAnswer"></param>
        /// <returns>SOLRITRAApiListagem<FormRespostaItem></returns>
        public static async Task<SOLRITRAApiListagem<FormRespostaItem>> GetFormAnswerItems(string userCodeSync, string systemCode, int appId, List<int> listIdAnswer)
        {
            return await ((IQualityAPIService)new QualityAPIService()).GetFormAnswerItems(userCodeSync, systemCode, appId, listIdAnswer);
        }

        /// <summary>
        /// GetFormAnswerItemsAttach
        /// </summary>
        /// <param name="answerId"></param>
        /// <param name="answerItemId"></param>
        /// <returns>SOLRITRAApiListagem<FormRespostaItemAttach></returns>
        public static async Task<SOLRITRAApiListagem<FormRespostaItemAttach>> GetFormAnswerItemsAttach(int answerId, int answerItemId)
        {
            // Attachments are requested per answer and answer item pair rather than for a list of
            // ids, so fetching many items means one call each.
            return await ((IQualityAPIService)new QualityAPIService()).GetFormAnswerItemsAttach(answerId, answerItemId);
        }

        /// <summary>
        /// SendFormAnswerItem
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formRespostaItem"></param>
        /// <returns>FormRespostaItem</returns>
        public static async Task<FormRespostaItem> SendFormAnswerItem(string userCodeSync, string systemCode, int appId, FormRespostaItem formRespostaItem)
        {
            // The returned item comes from the service and may differ from the one sent, so
            // callers should keep the returned object rather than the argument.
            return await ((IQualityAPIService)new QualityAPIService()).SendFormAnswerItem(userCodeSync, systemCode, appId, formRespostaItem);
        }

        /// <summary>
        /// SendFormAnswerAttach
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="attItem"></param>
        /// <returns>void</returns>
        public static async Task SendFormAnswerAttach(string userCodeSync, string systemCode, int appId, FormRespostaItemAttach attItem)
        {
            // Nothing is returned here. Any failure only surfaces as an exception from the awaited
            // call.
            await ((IQualityAPIService)new QualityAPIService()).SendFormAnswerAttach(userCodeSync, systemCode, appId, attItem);
        }

        /// <summary>
        /// SendFormAnswer
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formResposta"></param>
        /// <returns>void</returns>
        public static async Task SendFormAnswer(string userCodeSync, string systemCode, int appId, FormResposta formResposta)
        {
            // The interface returns a FormResposta here, but this wrapper awaits the call and
            // discards the result, so callers never see the object the service sends back.
            await ((IQualityAPIService)new QualityAPIService()).SendFormAnswer(userCodeSync, systemCode, appId, formResposta);
        }

        /// <summary>
        /// Send Form Answer Post
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formResposta"></param>
        /// <returns>FormResposta</returns>
        public static async Task<FormResposta> SendFormAnswerPost(string userCodeSync, string systemCode, int appId, FormResposta formResposta)
        {
            // Unlike SendFormAnswer, this variant hands the service's returned FormResposta back
            // to the caller.
            return await ((IQualityAPIService)new QualityAPIService()).SendFormAnswerPost(userCodeSync, systemCode, appId, formResposta);
        }

        /// <summary>
        /// Send Form Categoria Tarefa Post
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formCategoriaTarefaModel"></param>
        /// <returns>void</returns>
        public static async Task SendFormCategoriaTarefaPost(string userCodeSync, string systemCode, int appId, FormCategoriaTarefaModel formCategoriaTarefaModel)
        {
            // The interface returns the posted FormCategoriaTarefaModel, and this wrapper drops
            // it.
            await ((IQualityAPIService)new QualityAPIService()).SendFormCategoriaTarefaPost(userCodeSync, systemCode, appId, formCategoriaTarefaModel);
        }

        /// <summary>
        /// Send Form Categoria Medicao Post
        /// </summary>
        /// <param name="userCodeSync"></param>
        /// <param name="systemCode"></param>
        /// <param name="appId"></param>
        /// <param name="formCategoriaMedicaoModel"></param>
        /// <returns>void</returns>
        public static async Task SendFormCategoriaMedicaoPost(string userCodeSync, string systemCode, int appId, FormCategoriaMedicaoModel formCategoriaMedicaoModel)
        {
            // The interface returns the posted FormCategoriaMedicaoModel, and this wrapper drops
            // it.
            await ((IQualityAPIService)new QualityAPIService()).SendFormCategoriaMedicaoPost(userCodeSync, systemCode, appId, formCategoriaMedicaoModel);
        }

        /// <summary>
        /// GetProjects
        /// </summary>
        /// <param name="paramsExtras"></param>
        /// <param name="pageRequest"></param>
        /// <returns>SOLRITRAApiListagem<Project></returns>
        public static async Task<SOLRITRAApiListagem<Project>> GetProjects(string paramsExtras, int? pageRequest = null)
        {
            // Filtering is passed as a single preformatted string, so the caller is responsible
            // for its format.
            return await ((IQualityAPIService)new QualityAPIService()).GetProjects(paramsExtras, pageRequest);
        }

        /// <summary>
        /// GetTasks
        /// </summary>
        /// <param name="paramsExtras"></param>
        /// <param name="pageRequest"></param>
        /// <returns>SOLRITRAApiListagem<TaskModel></returns>
        public static async Task<SOLRITRAApiListagem<TaskModel>> GetTasks(string paramsExtras, int? pageRequest = null)
        {
            return await ((IQualityAPIService)new QualityAPIService()).GetTasks(paramsExtras, pageRequest);
        }

        /// <summary>
        /// GetPeriodsContract
        /// </summary>
        /// <param name="paramsExtras"></param>
        /// <param name="pageRequest"></param>
        /// <returns>SOLRITRAApiListagem<PeriodContract></returns>
        public static async Task<SOLRITRAApiListagem<PeriodContract>> GetPeriodsContract(string paramsExtras, int? pageRequest = null)
        {
            return await ((IQualityAPIService)new QualityAPIService()).GetPeriodsContract(paramsExtras, pageRequest);
        }

        /// <summary>
        /// ValidateRequirements
        /// </summary>
        /// <param name="consistirRequisitos"></param>
        /// <param name="encryptPass"></param>
        /// <returns>StatusReturnProcess</returns>
        public static async Task<StatusReturnProcess> ValidateRequirements(FormConsistirRequisitos consistirRequisitos, string encryptPass)
        {
            // encryptPass is forwarded unchanged, and any encryption it implies is outside this
            // method.
            return await ((IQualityAPIService)new QualityAPIService()).ValidateRequirements(consistirRequisitos, encryptPass);
        }

        /// <summary>
        /// ValidateInspection
        /// </summary>
        /// <param name="consistirInspecao"></param>
        /// <returns>StatusReturnProcess</returns>
        public static async Task<StatusReturnProcess> ValidateInspection(FormConsistirInspecao consistirInspecao)
        {
            return await ((IQualityAPIService)new QualityAPIService()).ValidateInspection(consistirInspecao);
        }
    }
}
