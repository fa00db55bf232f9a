/*
 * Builds relative URLs for a construction-projects quality API and uses them to read and send
 * forms, questions, answers, attachments, categories, projects, tasks and contract periods. Read
 * methods build an OData-style query string with GetSyncParams, which starts from the identity
 * parameters of GetSyncParamsInternal. Some of them then add an id-list clause through
 * GetSyncParamsByList before calling ResposeRequestAPI.GetResponseByAPI. Write methods serialize a
 * model with SOLRITRAJsonConvert and POST or PUT it through a new WebApiService on each call. Each
 * $filter clause checks whether "$filter" is already in the string, so all clauses build up into
 * one $filter parameter that must stay the last one appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using CyroTro.Models;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Services.ServiceClass;
using CyroTro.Services;
using CyroTro.Utils;

namespace CyroTro.Qualidade.Services
{
    /// <summary>
    /// Holds no instance fields; every call builds its URL only from the constants below and its
    /// own arguments.
    /// </summary>
    public class QualityAPIService : IQualityAPIService
    {
        /// <summary>
        /// Prefix for the relative URL of every endpoint except projects, which uses the v2 prefix
        /// below.
        /// </summary>
        private const string _PATH_API_CONSTRUCTION = "api/construction-projects/v1/";
        private const string _PATH_API_CONSTRUCTION_V2 = "api/construction-projects/v2/";
        /// <summary>
        /// Groups built by GetSyncParamsByList hold up to MAX_LIST_FILTER + 1 ids, because the
        /// counter is compared with &lt;= before it is incremented.
        /// </summary>
        private const int MAX_LIST_FILTER = 120;

        public QualityAPIService()
        {
        }
        #region [ PRIVATE ]
        /// <summary>
        /// Packs loose arguments into a FormParamsApiClass and always asks for page 1. With no page
        /// size given, the full builder uses 99999, so callers get one page of up to 99999 rows
        /// unless a custom filter replaces paging.
        /// </summary>
        private string GetSyncParams(string userCodeSync, string systemCode, int appId, DateTime? initialDate, DateTime? finalDate, TimeSpan? offset, string fieldDate = "recModifiedOn", string customFilter = "")
        {
            return GetSyncParams(new FormParamsApiClass
            {
                UserCodeSync = userCodeSync,
                SystemCode = systemCode,
                AppId = appId,
                InitialDate = initialDate,
                FinalDate = finalDate,
                Offset = offset,
                IgnoreStatus = false,
                FieldFindDate = fieldDate,
                CustomFilter = customFilter,
            }, 1);
        }

        private string GetSyncParams(FormParamsApiClass paramsApiObj, int? pageRequest = null, int? pageSizeRequest = null)
        {
            // Starts from the identity parameters; when all of them are empty the string is empty,
            // and the next parameter added gets no leading '&'.
            string retParam = GetSyncParamsInternal(paramsApiObj.UserCodeSync, paramsApiObj.SystemCode, paramsApiObj.AppId);

            //CASO VENHA UM FILTRO CUSTOMIZADO ELE SERVIRÁ COMO OVERRIDE
            if (!string.IsNullOrEmpty(paramsApiObj.CustomFilter))
            {
                // Early return: a custom filter skips the paging, id, text, date and extra
                // filters, so a caller that passes one must put everything it needs into it.
                retParam += ((string.IsNullOrEmpty(retParam) ? string.Empty : "&") + paramsApiObj.CustomFilter);
                return retParam;
            }

            //FILTRO POR PAGINAÇÃO
            if (pageRequest != null)
            {
                if (pageSizeRequest == null)
                {
                    // A missing page size is filled with 99999, so the request asks for everything
                    // on a single page.
                    pageSizeRequest = 99999;
                }

                // Page numbers of zero or below are sent as 1; for example page 0 with size 50
                // gives page=1&pageSize=50.
                retParam += ((string.IsNullOrEmpty(retParam) ? string.Empty : "&") + $"page={(pageRequest.Value > 0 ? pageRequest.Value : 1)}&pageSize={pageSizeRequest.Value}");
            }


            //FILTROS DE ID/TEXTO
            if (!string.IsNullOrEmpty(paramsApiObj.Id))
            {
                // The id is sent as a separate key=value parameter named by FieldFindId, not as a
                // clause inside $filter.
                retParam += ((string.IsNullOrEmpty(retParam) ? string.Empty : "&") + $"{paramsApiObj.FieldFindId}={paramsApiObj.Id}");
            }

            if (!string.IsNullOrEmpty(paramsApiObj.Description))
            {
                // Single quotes are doubled because this is how an OData string literal escapes
                // them, so "O'Brien" is sent as 'O''Brien'. The text is URL-encoded so that &, # or +
                // stay in it.
                retParam += ((retParam.Contains("$filter") ? " and " : (string.IsNullOrEmpty(retParam) ? string.Empty : "&") + "$filter=") + $"contains({paramsApiObj.FieldFindText},'{Uri.EscapeDataString(paramsApiObj.Description.Replace("'", "''"))}')");
            }

            if (!string.IsNullOrEmpty(paramsApiObj.Code))
            {
                // Escaped the same way as the description filter, on the field named by
                // FieldFindCode; when both are set they are joined with ' and ', so a row must
                // match both.
                retParam += ((retParam.Contains("$filter") ? " and " : (string.IsNullOrEmpty(retParam) ? string.Empty : "&") + "$filter=") + $"contains({paramsApiObj.FieldFindCode},'{Uri.EscapeDataString(paramsApiObj.Code.Replace("'", "''"))}')");
            }

            //FILTROS DE DATA INICIO E FIM PARA O RECMODIFIEDON
            if (paramsApiObj.InitialDate != null)
            {
                // Dates are filtered only when an offset is also given; an InitialDate without an
                // Offset adds no date clause at all.
                if (paramsApiObj.Offset != null)
                {
                    // The sign comes from the offset's Hours and the hh:mm format prints only the
                    // magnitude, so an offset of minus three hours gives '-03:00'.
                    string ofsset = (paramsApiObj.Offset.Value.Hours > -1 ? "+" : "-") + paramsApiObj.Offset.Value.ToString("hh\\:mm");//"2020-05-18T00:00:00.0005131-03:00";
                    // Without a final date, the start value keeps its time of day and is written
                    // with seven zero fractional digits.
                    string sDtIni = (paramsApiObj.InitialDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.0000000") + ofsset);
                    string sqldtFinal = string.Empty;
                    if (paramsApiObj.FinalDate != null)
                    {
                        // With a final date, the range is widened to whole days: it starts at
                        // 00:00:00 of the first day and ends at 23:59:59 of the last day, both
                        // with the same offset.
                        DateTime dtIni = new DateTime(paramsApiObj.InitialDate.Value.Year, paramsApiObj.InitialDate.Value.Month, paramsApiObj.InitialDate.Value.Day, 0, 0, 0);
                        DateTime dtFinal = new DateTime(paramsApiObj.FinalDate.Value.Year, paramsApiObj.FinalDate.Value.Month, paramsApiObj.FinalDate.Value.Day, 23, 59, 59);
                        sDtIni = (dtIni.ToString("yyyy-MM-ddTHH:mm:ss.0000000") + ofsset);
                        string sDtFinal = (dtFinal.ToString("yyyy-MM-ddTHH:mm:ss.0000000") + ofsset);
                        sqldtFinal = $" and {paramsApiObj.FieldFindDate} le {sDtFinal}";
                    }
                    // For a two-day range on recModifiedOn at offset -03:00 the clause is
                    // 'recModifiedOn ge <day1>T00:00:00.0000000-03:00 and recModifiedOn le
                    // <day2>T23:59:59.0000000-03:00'.
                    retParam += ((retParam.Contains("$filter") ? " and " : (string.IsNullOrEmpty(retParam) ? string.Empty : "&") + "$filter=") + $"{paramsApiObj.FieldFindDate} ge {sDtIni}{sqldtFinal}");
                }
            }

            //FILTROS EXTRAS: CASO EXISTA:
            if (!string.IsNullOrEmpty(paramsApiObj.ExtraFilter))
            {
                // The extra filter text is added as written, as one more ANDed clause after the
                // built-in ones.
                retParam += ((retParam.Contains("$filter") ? " and " : (string.IsNullOrEmpty(retParam) ? string.Empty : "&") + "$filter=") + paramsApiObj.ExtraFilter);
            }

            return retParam;
        }

        /// <summary>
        /// Each parameter is added only when present: empty strings and an appId of zero or below
        /// are left out, and '&amp;' goes only between parameters.
        /// </summary>
        private string GetSyncParamsInternal(string userCodeSync, string systemCode, int appId)
        {
            string retParam = string.Empty;
            if (!string.IsNullOrEmpty(userCodeSync))
            {
                retParam += ("userCodeSync=" + userCodeSync);
            }
            if (!string.IsNullOrEmpty(systemCode))
            {
                retParam += ((string.IsNullOrEmpty(retParam) ? string.Empty : "&") + "systemCode=" + systemCode);
            }
            if (appId > 0)
            {
                retParam += ((string.IsNullOrEmpty(retParam) ? string.Empty : "&") + $"appId={appId}");
            }

            return retParam;
        }

        /// <summary>
        /// Duplicate ids are removed first. The ids are then joined into comma-separated groups,
        /// and each group becomes a "field in (...)" clause; several are ORed in one clause of the
        /// shared $filter. MAX_LIST_FILTER limits how many ids go into one group. A null or
        /// empty list returns currentParams unchanged.
        /// </summary>
        private string GetSyncParamsByList(string field, string currentParams, List<int> listId)
        {
            List<string> listP = new List<string>();
            if (listId != null && listId.Count > 0)
            {
                // After Distinct the last value appears only once, so the last-element check below
                // matches only at the true end of the list.
                listId = listId.Distinct().ToList();
                string pFilter = string.Empty;
                int cont = 0;
                foreach (int iListId in listId)
                {
                    // Example with 250 distinct ids: the first 121 form one group as cont runs
                    // from 0 to 121. The 122nd id starts a new group with cont at 1, which fills
                    // to 121 again, and the last 8 ids form a third group.
                    if (cont <= MAX_LIST_FILTER)
                    {
                        pFilter += ((string.IsNullOrEmpty(pFilter) ? string.Empty : ",") + iListId.ToString());
                        cont++;
                    }
                    else
                    {
                        listP.Add(pFilter);
                        pFilter = iListId.ToString();
                        cont = 1;
                    }

                    // Adds the group being built once the last id is reached; without this step
                    // the final group would never reach listP.
                    if (iListId == listId[listId.Count - 1])
                    {
                        listP.Add(pFilter);
                    }
                }
            }

            string retParam = currentParams;
            if (listP.Count > 0)
            {
                // Several groups are ORed in one parenthesised clause, so an id in any group matches.
                string inList = string.Join(" or ", listP.Select(lP => $"{field} in ({lP})"));
                // A single group gives 'formId in (1,2,3) ', and several give '(formId in (...) or
                // formId in (...)) '. The clause keeps a trailing space and is joined to any
                // earlier $filter with ' and '.
                retParam += ((retParam.Contains("$filter") ? " and " : (string.IsNullOrEmpty(retParam) ? string.Empty : "&") + "$filter=") + (listP.Count > 1 ? $"({inList}) " : $"{inList} "));
            }
            return retParam;
        }
        #endregion

        #region [ PUBLIC ]

        public async Task<ServerDate> GetServerDate()
        {
            // Relative URL with no query string.
            string url = $"{_PATH_API_CONSTRUCTION}serverdate";
            return await ResposeRequestAPI.GetResponseByAPI<ServerDate>(url);
        }

        public async Task<SOLRITRAApiListagem<Models.User>> GetUser(string userCode)
        {
            string urlBase = $"{_PATH_API_CONSTRUCTION}users";
            // The user is looked up by userName.
            string param = $"userName={userCode}";

            string url = urlBase + "?" + param;
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<Models.User>>(url);
        }

        //ATIVIDADE
        public async Task<SOLRITRAApiListagem<Form>> GetForms(FormParamsApiClass paramApi, List<int> listIdForm, int? pageRequest = null, int? pageSizeRequest = null)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParams(paramApi, pageRequest, pageSizeRequest);
            // The list filter comes after GetSyncParams, so it is ANDed onto any text or date
            // clause already in $filter.
            parametrosPadroes = GetSyncParamsByList("formId", parametrosPadroes, listIdForm);

            // Only published forms are requested. statusFormId comes first so that the built
            // parameters, which may end with $filter, stay last.
            string url = $"{_PATH_API_CONSTRUCTION}forms?statusFormId={(int)Enums.FormStatusEnum.Publicado}" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("&" + parametrosPadroes));
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<Form>>(url);
        }

        public async Task<SOLRITRAApiListagem<FormResposta>> GetFormAnswers(FormParamsApiClass paramApi)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParams(paramApi, 1);
            //PARÂMETROS RESPOSTA
            if (paramApi.Status != null)
            {
                // IgnoreStatus flips the comparison: true leaves out the given status (ne), and
                // false selects only that status (eq).
                string sDifOperator = (paramApi.IgnoreStatus ? "ne" : "eq");
                // Added after the shared builder so it joins the existing $filter; paging is page
                // 1 with size 99999, unless a custom filter replaced it.
                parametrosPadroes += ((parametrosPadroes.Contains("$filter") ? " and " : (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : "&") + "$filter=") + $"statusId {sDifOperator} {(int)paramApi.Status.Value}");
            }

            // Uses '?' here because this endpoint, unlike forms, has no fixed first query
            // parameter.
            string url = $"{_PATH_API_CONSTRUCTION}formanswers" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("?" + parametrosPadroes));
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<FormResposta>>(url);
        }

        //QUESTÕES
        public async Task<SOLRITRAApiListagem<FormQuestao>> GetFormQuestion(string userCodeSync, string systemCode, int appId, DateTime? referenceDate, TimeSpan? offset, List<int> listIdForm)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParams(userCodeSync, systemCode, appId, referenceDate, null, offset);
            // referenceDate becomes a 'ge' lower bound only when an offset is given, and since
            // there is no final date it keeps its time of day.
            parametrosPadroes = GetSyncParamsByList("formId", parametrosPadroes, listIdForm);

            string url = $"{_PATH_API_CONSTRUCTION}formquestions" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("?" + parametrosPadroes));
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<FormQuestao>>(url);
        }

        //QUESTÕES - ITENS

        public async Task<SOLRITRAApiListagem<FormQuestaoItem>> GetFormQuestionItems(string userCodeSync, string systemCode, int appId,
                                                            DateTime? referenceDate, TimeSpan? offset, List<int> listIdForm)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParams(userCodeSync, systemCode, appId, referenceDate, null, offset);
            // Same query shape as GetFormQuestion, sent to the question-items endpoint.
            parametrosPadroes = GetSyncParamsByList("formId", parametrosPadroes, listIdForm);

            string url = $"{_PATH_API_CONSTRUCTION}formquestionitems" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("?" + parametrosPadroes));
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<FormQuestaoItem>>(url);
        }

        public async Task<SOLRITRAApiListagem<FormRespostaItem>> GetFormAnswerItems(string userCodeSync, string systemCode, int appId,
                                                            List<int> listIdAnswer)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParams(userCodeSync, systemCode, appId, null, null, null);
            // No dates are passed, so the query holds the identity parameters, page 1 with size
            // 99999, and the answerId list.
            parametrosPadroes = GetSyncParamsByList("answerId", parametrosPadroes, listIdAnswer);

            string url = $"{_PATH_API_CONSTRUCTION}formanswersitem" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("?" + parametrosPadroes));
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<FormRespostaItem>>(url);
        }

        public async Task<SOLRITRAApiListagem<FormRespostaItemAttach>> GetFormAnswerItemsAttach(int answerId, int answerItemId)
        {
            // Both ids go straight into the query; this read sends no identity or paging
            // parameters.
            string url = $"{_PATH_API_CONSTRUCTION}formanswersitemattachmentnodata?answerId={answerId}&answerItemId={answerItemId}";
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<FormRespostaItemAttach>>(url);
        }

        public async Task<FormRespostaItem> SendFormAnswerItem(string userCodeSync, string systemCode, int appId, FormRespostaItem formRespostaItem)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParamsInternal(userCodeSync, systemCode, appId);

            // Only the identity parameters go in the URL; the item travels serialized in the POST
            // body, and the response is read back as a FormRespostaItem.
            string url = $"{_PATH_API_CONSTRUCTION}formanswersitemnoimage" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("?" + parametrosPadroes));
            string content = SOLRITRAJsonConvert.SerializeObject(formRespostaItem);

            return await (new WebApiService<FormRespostaItem>(true)).PostAsync(url, content);
        }

        public async Task SendFormAnswerAttach(string userCodeSync, string systemCode, int appId, FormRespostaItemAttach attItem)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParamsInternal(userCodeSync, systemCode, appId);

            // Posts to the same endpoint that GetFormAnswerItemsAttach reads; the response is
            // awaited but not returned.
            string url = $"{_PATH_API_CONSTRUCTION}formanswersitemattachmentnodata" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("?" + parametrosPadroes));
            string content = SOLRITRAJsonConvert.SerializeObject(attItem);

            await (new WebApiService<FormRespostaItem>(true)).PostAsync(url, content);
        }

        public async Task<FormResposta> SendFormAnswer(string userCodeSync, string systemCode, int appId, FormResposta formResposta)
        {
            // A PUT to the answer's own id updates an existing answer, while SendFormAnswerPost
            // creates one at the collection URL.
            string url = $"{_PATH_API_CONSTRUCTION}formanswers/{formResposta.id}";
            string content = SOLRITRAJsonConvert.SerializeObject(formResposta);

            return await new WebApiService<FormResposta>(true)
                                .PutAsync(url, content);
        }

        public async Task<FormResposta> SendFormAnswerPost(string userCodeSync, string systemCode, int appId, FormResposta formResposta)
        {
            string url = $"{_PATH_API_CONSTRUCTION}formanswers";
            string content = SOLRITRAJsonConvert.SerializeObject(formResposta);

            return await new WebApiService<FormResposta>(true)
                            .PostAsync(url, content);
        }


        public async Task<FormCategoriaTarefaModel> SendFormCategoriaTarefaPost(string userCodeSync, string systemCode, int appId, FormCategoriaTarefaModel formCategoriaTarefaModel)
        {
            // Creates a task category with a POST to categorytasks and returns the deserialized
            // response.
            string url = $"{_PATH_API_CONSTRUCTION}categorytasks";
            string content = SOLRITRAJsonConvert.SerializeObject(formCategoriaTarefaModel);

            return await new WebApiService<FormCategoriaTarefaModel>(true)
                            .PostAsync(url, content);
        }

        public async Task<FormCategoriaMedicaoModel> SendFormCategoriaMedicaoPost(string userCodeSync, string systemCode, int appId, FormCategoriaMedicaoModel formCategoriaMedicaoModel)
        {
            // Creates a measurement category with a POST to categorymeasurements and returns the
            // deserialized response.
            string url = $"{_PATH_API_CONSTRUCTION}categorymeasurements";
            string content = SOLRITRAJsonConvert.SerializeObject(formCategoriaMedicaoModel);

            return await new WebApiService<FormCategoriaMedicaoModel>(true)
                            .PostAsync(url, content);
        }


        public async Task<SOLRITRAApiListagem<Project>> GetProjects(string customFilter, int? pageRequest = null)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParams(string.Empty, string.Empty, 0, null, null, null, string.Empty, customFilter);

            // The only request made under the v2 prefix.
            string url = $"{_PATH_API_CONSTRUCTION_V2}projects" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("?" + parametrosPadroes));
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<Project>>(url);
        }

        public async Task<SOLRITRAApiListagem<TaskModel>> GetTasks(string customFilter, int? pageRequest = null)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParams(string.Empty, string.Empty, 0, null, null, null, string.Empty, customFilter);

            // Same query rules as GetProjects, sent to the v1 activity-tasks endpoint.
            string url = $"{_PATH_API_CONSTRUCTION}activity-tasks" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("?" + parametrosPadroes));
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<TaskModel>>(url);
        }

        public async Task<SOLRITRAApiListagem<PeriodContract>> GetPeriodsContract(string customFilter, int? pageRequest = null)
        {
            //PARÂMETROS PADRÕES
            string parametrosPadroes = GetSyncParams(string.Empty, string.Empty, 0, null, null, null, string.Empty, customFilter);

            // Same query rules as GetProjects, sent to the v1 contract-periods endpoint.
            string url = $"{_PATH_API_CONSTRUCTION}contract-periods" + (string.IsNullOrEmpty(parametrosPadroes) ? string.Empty : ("?" + parametrosPadroes));
            return await ResposeRequestAPI.GetResponseByAPI<SOLRITRAApiListagem<PeriodContract>>(url);
        }

        public async Task<StatusReturnProcess> ValidateRequirements(FormConsistirRequisitos consistirRequisitos, string encryptPass)
        {
            string url = $"{_PATH_API_CONSTRUCTION}inspection-form/form-validate-requirements";
            string content = SOLRITRAJsonConvert.SerializeObject((object)consistirRequisitos);

            // encryptPass is passed to WebApiService next to the same flag every other call uses;
            // no other method here passes it.
            return await new WebApiService<StatusReturnProcess>(true, encryptPass)
                                            .PostAsync(url, content);
        }

        public async Task<StatusReturnProcess> ValidateInspection(FormConsistirInspecao consistirInspecao)
        {
            string url = $"{_PATH_API_CONSTRUCTION}inspection-form/form-validate-inspectionstatus";
            string content = SOLRITRAJsonConvert.SerializeObject(consistirInspecao);

            // Posts the inspection data and returns the status result from the response.
            return await new WebApiService<StatusReturnProcess>(true)
                                            .PostAsync(url, content);
        }
        #endregion
    }
}
