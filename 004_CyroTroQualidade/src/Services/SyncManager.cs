/*
 * Keeps the device's local store of forms and answers in step with the server API for the
 * signed-in user. Sincronizar is the main entry point: it pushes finished local answers through
 * SendCompletedInspections, then pulls answers changed since the stored sync date together with
 * their forms, questions and question items, and records the server's date for the next run.
 * GetInspectionsByFilter lists local answers and adds server-only ones marked as cloud, and
 * GetInspectionsDetailCloudByFilter later copies such a cloud answer, its items and its files onto
 * the device. The static IsSincronizando and IsUnderInspection flags are shared by every instance
 * and make the sync entry points return early while either is set.
 */
using MinhaQualidade.Repository;
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using CyroTro.Qualidade.Services.ServiceClass;
using CyroTro.Repository;
using CyroTro.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace CyroTro.Qualidade.Services
{
    /// <summary>
    /// Each instance holds its own repositories, while the sync state lives in the static flags
    /// below.
    /// </summary>
    public class SyncManager
    {
        #region Repository

        /// <summary>
        /// Each repository is created per SyncManager instance, and the protected setters let a
        /// subclass replace one.
        /// </summary>
        protected FormRepository formRepo { get; set; } = new FormRepository();
        protected FormQuestaoRepository questaoRepo { get; set; } = new FormQuestaoRepository();
        protected FormQuestaoItemRepository questaoItemRepo { get; set; } = new FormQuestaoItemRepository();
        protected FormRespostaRepository respostaRepo { get; set; } = new FormRespostaRepository();
        protected FormRespostaItemRepository respostaItemRepo { get; set; } = new FormRespostaItemRepository();
        protected UserParamsRepository userParamsRepo { get; set; } = new UserParamsRepository();
        protected AttachFileRepository attachFileRepo { get; set; } = new AttachFileRepository();
        /// <summary>
        /// Holds sync log rows keyed by the local answer id; SendCompletedInspections reads their
        /// tryCount and dataLog to space out retries.
        /// </summary>
        protected LogSincronismoRepository logSyncRepo { get; set; } = new LogSincronismoRepository();
        #endregion

        #region Atributos
        /// <summary>
        /// Static, so one running sync blocks every SyncManager instance. Sincronizar sets it and
        /// clears it in a finally block.
        /// </summary>
        public static bool IsSincronizando { get; set; }
        /// <summary>
        /// Read but never written in this class; while it is true, ConsistirRequisitos and
        /// Sincronizar return at once.
        /// </summary>
        public static bool IsUnderInspection { get; set; }
        #endregion

        /// <summary>
        /// Registers this device and user with the server. Every return value is true, whether the
        /// checks skipped the call or the server accepted it, so a caller learns of a rejection
        /// only through the CustomAccessApiException. The call is skipped while a sync or
        /// inspection runs, on IsBaseExemplo, without a push token or user, or when offline.
        /// </summary>
        public async Task<bool> ConsistirRequisitos(string currentUser, string encryptedPass, string tokenFirebase, string appId)
        {

            if (IsSincronizando || IsUnderInspection)
                return true;

            if (SOLRITRAApplication.GetConfigLib().IsBaseExemplo)
                return true;

            if (string.IsNullOrEmpty(tokenFirebase))
                return true;

            if (string.IsNullOrEmpty(currentUser))
                return true;

            if (!SOLRITRAConnectivity.ExisteConexaoInternet())
                return true;

            // Device name and model come from the device info service; the unique id comes from
            // the IDeviceManager resolved through the dependency service.
            var dataDevice = CyroTro.Services.SOLRITRADevice.GetDeviceInfo();

            var deviceInfo = CyroTro.Services.SOLRITRADependencyService.Get<IServices.IDeviceManager>();

            
            // The platform is always sent as Android.
            var item = new FormConsistirRequisitos
            {
                collectorName = dataDevice.DeviceName,
                collectorModel = dataDevice.Model,
                userCode = currentUser,
                imei = deviceInfo.GetUniqueId(),
                token = tokenFirebase,
                appId = appId,
                plataforma = (int)PlataformaEnum.Android,
            };

            var validateResult = await SyncServiceAPI.ValidateRequirements(item, encryptedPass);

            // Any non-zero status counts as a rejection, and the server's statusMessage becomes
            // the exception text.
            if (validateResult.status != 0)
                throw new CyroTro.Qualidade.Exceptions.CustomAccessApiException(validateResult.statusMessage);

            return true;
        }

        /// <summary>
        /// Returns whether the sync log changed, so the caller can refresh its view; it also
        /// returns false when any guard skips the run. Exceptions from the API calls propagate
        /// after the finally block clears IsSincronizando. In that case lastSyncDate is left
        /// unchanged, so the next run asks again from the same date.
        /// </summary>
        public async Task<bool> Sincronizar(string currentUser, string systemCode, int appId)
        {
            bool refreshLog = false;
            if (IsSincronizando || IsUnderInspection)
                return refreshLog;

            var config = SOLRITRAApplication.GetConfigLib();
            if (config.IsBaseExemplo)
                return refreshLog;

            // Requires a stored access token for the last user, whereas ConsistirRequisitos checks
            // the push token instead.
            if (string.IsNullOrEmpty(config.UltimoUsuario.accessToken))
                return refreshLog;

            // The application context user is tested here, while currentUser drives the queries
            // below.
            if (SOLRITRAApplication.contexto.User == null || string.IsNullOrEmpty(SOLRITRAApplication.contexto.User))
                return refreshLog;

            if (!SOLRITRAConnectivity.ExisteConexaoInternet())
                return refreshLog;

            // Set only after every guard has passed, so an early return never leaves the flag
            // stuck; the try/finally below resets it on both success and failure.
            IsSincronizando = true;

            try
            {
               
                #region Atualiza data / hora

                // Per-user parameters hold the previous sync date and the server offset. A first
                // run has none, so a fresh record with a null lastSyncDate sends a null
                // InitialDate below.
                var userParam = await userParamsRepo.GetItem(currentUser);
                if (userParam == null)
                {
                    userParam = new UserParam();
                    userParam.userCode = currentUser;
                }

                DateTime? dateSync = userParam.lastSyncDate;
                // Taken before the pull, by the server's clock rather than the device's, and saved
                // as the start date for the next run.
                var serverDate = await SyncServiceAPI.GetServerDate();
                
                // Only the display name is copied, from the first returned user; an empty or
                // missing list leaves the stored name as it was.
                var listUser = await SyncServiceAPI.GetUser(currentUser);

                if (listUser != null && listUser.items != null)
                {
                    var userItem = listUser.items.FirstOrDefault();
                    if (userItem != null)
                        userParam.userName = userItem.name.formatted;
                }
                // The offset saved by the previous run is sent together with the previous date, so
                // both come from the same server reply.
                TimeSpan? offSet = userParam.offset;
                #endregion

                // Local finished answers are pushed before the pull. checkSync is false because
                // this method already holds the sync flag and has passed its own connectivity
                // check.
                refreshLog = await SendCompletedInspections(currentUser, systemCode, appId, false,null);
                 

                // Asks for answers from dateSync onward with IgnoreStatus set to true, where
                // GetInspectionsByFilter passes false.
                var listFormAnswers = await SyncServiceAPI.GetFormAnswers(new FormParamsApiClass
                {
                    UserCodeSync = currentUser,
                    SystemCode = systemCode,
                    AppId = appId,
                    InitialDate = dateSync,
                    FinalDate = null,
                    Offset = offSet,
                    Description = string.Empty,
                    Status = FormRespostaStatusEnum.Finalizado,
                    IgnoreStatus = true,
                });

                if (listFormAnswers != null && listFormAnswers.items.Any())
                {
                    // Form ids are taken from every answer without removing repeats; two answers
                    // on form 7 put 7 into the list twice.
                    List<int> listIdForm = listFormAnswers.items.Select(s => s.formId).ToList();

                    var listForms = await SyncServiceAPI.GetForms(new FormParamsApiClass
                    {
                        UserCodeSync = currentUser,
                        SystemCode = systemCode,
                        AppId = appId,
                    }, listIdForm);

                    // Questions and question items are fetched for the same form ids, so a form
                    // downloaded here arrives with its structure.
                    var listFormQuestion = await SyncServiceAPI.GetFormQuestion(currentUser, systemCode, appId, null, null, listIdForm);
                    var listFormQuestionItems = await SyncServiceAPI.GetFormQuestionItems(currentUser, systemCode, appId, null, null, listIdForm);

                    // Each list is saved only when it has items. SaveInsertUpdate receives the
                    // whole batch, and the answers batch also receives currentUser.
                    if (listForms != null && listForms.items.Any())
                        await formRepo.SaveInsertUpdate(listForms.items);

                    if (listFormAnswers != null && listFormAnswers.items.Any())
                        await respostaRepo.SaveInsertUpdate(listFormAnswers.items, currentUser);

                    if (listFormQuestion != null && listFormQuestion.items.Any())
                        await questaoRepo.SaveInsertUpdate(listFormQuestion.items);

                    if (listFormQuestionItems != null && listFormQuestionItems.items.Any())
                        await questaoItemRepo.SaveInsertUpdate(listFormQuestionItems.items);
                }


                #region Grava log sincronismo
                // Reached only when every call above has succeeded; the server's date and offset
                // become the starting point of the next Sincronizar.
                userParam.lastSyncDate = serverDate.serverDateTime;
                userParam.offset = serverDate.offset;
                await userParamsRepo.SaveAsync(userParam);
                #endregion
            }
            finally
            {
                // Cleared on every exit from the try, including exceptions, so a failed run does
                // not block later syncs.
                IsSincronizando = false;
            }
            
            return refreshLog;
        }

        /// <summary>
        /// Sends currentUser's finished local answers; pass answerResendFilter to resend a single
        /// answer chosen by formId and answerId. Returns true when a sync log row was written or
        /// removed, which tells the caller to refresh the log view. Each answer is handled in its
        /// own try block, so one failure is logged and the loop moves on to the next answer.
        /// </summary>
        public async Task<bool> SendCompletedInspections(string currentUser, string systemCode, int appId, bool checkSync, FormResposta answerResendFilter)
        {
            bool refreshLog = false; 
            // With checkSync set, the method returns early only when a sync or inspection is under
            // way and there is also no connection; in every other case it continues.
            if (checkSync)
            {
                if (IsSincronizando || IsUnderInspection)
                {
                    if (!SOLRITRAConnectivity.ExisteConexaoInternet())
                        return refreshLog;
                }
            }


            var listFormAnswer = new List<FormResposta>();
            // Candidates are finished answers not already marked isSyncNow, owned by currentUser
            // directly or through userCodeGroup, compared case-insensitively. The filter narrows
            // them to one formId and answerId.
            if (answerResendFilter != null)
                listFormAnswer = await respostaRepo.GetAllItems(p => p.statusId == (int)FormRespostaStatusEnum.Finalizado && p.isSyncNow == false
                                                                        && (p.userCode.ToLower() == currentUser.ToLower() || p.userCodeGroup.ToLower() == currentUser.ToLower())
                                                                        && p.formId == answerResendFilter.formId && p.answerId == answerResendFilter.answerId).ToListAsync();
            else
                listFormAnswer = await respostaRepo.GetAllItems(p => p.statusId == (int)FormRespostaStatusEnum.Finalizado && p.isSyncNow == false
                                                                        && (p.userCode.ToLower() == currentUser.ToLower() || p.userCodeGroup.ToLower() == currentUser.ToLower())).ToListAsync();
            
            if (listFormAnswer != null && listFormAnswer.Any())
            {
                //Fecha cada uma das inspecoes finalizadas
                foreach (var respostaFinalizada in listFormAnswer)
                {
                    bool answerDeleted = false;
                    // Because && binds tighter than ||, an answer qualifies when it is read-only
                    // with a sync date more than 12 hours old, or when it is editable, flagged
                    // isResend or flagged isFinishNotSync. A read-only answer synced 3 hours ago
                    // with neither flag is skipped this run.
                    if (respostaFinalizada.isReadOnly && respostaFinalizada.syncDate.HasValue && (DateTime.Now - respostaFinalizada.syncDate.Value).TotalHours > 12
                        || (!respostaFinalizada.isReadOnly || respostaFinalizada.isResend) || respostaFinalizada.isFinishNotSync)
                    {
                        // sendSuccess stays true unless a catch below clears it. answerDeleted
                        // tells the finally block whether the row still exists to be saved.
                        bool sendSuccess = true;
                        bool canSend = true;
                        // Looks for this answer's failure log. Rows with status NovaInspecao,
                        // InspecaoRespondida or Alerta are ignored, which leaves rows such as the
                        // ErroEnviar one written in the catch below.
                        var logExist = await logSyncRepo.GetFirst((x) => x.keyReference == respostaFinalizada.id
                                                                    && x.usuario.ToLower() == currentUser.ToLower()
                                                                    && x.status != StatusLogSincronismo.NovaInspecao
                                                                    && x.status != StatusLogSincronismo.InspecaoRespondida
                                                                    && x.status != StatusLogSincronismo.Alerta);
                        // Backoff applies only to automatic runs; a single-answer resend always
                        // tries.
                        if (logExist != null && answerResendFilter == null)
                        {
                            // Example: tryCount 8 with the last failure 3 minutes ago skips this
                            // run, while at 6 minutes it sends. With tryCount 20 the gap must
                            // reach 30 minutes, and up to 5 tries there is no wait.
                            var minutes = (DateTime.Now - logExist.dataLog).TotalMinutes;
                            //Se tentou 5x ainda, tenta enviar a cada 5 min
                            if (logExist.tryCount > 5 && logExist.tryCount <= 15 && minutes < 5)
                                canSend = false;
                            //Se tentou 15x acima, tenta envaiar a cada 30 min
                            else if (logExist.tryCount > 15 && minutes < 30)
                                canSend = false;
                        }

                        if (canSend)
                        {
                            try
                            {

                                // Its result is not read; only an exception stops the send. An
                                // already-completed inspection raised anywhere in this try
                                // surfaces as SOLRITRACustomInspectionAlreadyCompletedApiException
                                // and is handled below.
                                await SyncServiceAPI.ValidateInspection(new FormConsistirInspecao
                                {
                                    userCode = currentUser,
                                    formId = respostaFinalizada.formId,
                                    answerId = respostaFinalizada.answerId,
                                });
                                // Collects uploaded local files; they are deleted only after the
                                // whole answer has gone through DeleteAnswerFinish.
                                var listFilesDel = new List<string>();
                                // Items are matched by formId, answerId and creator, not by the
                                // answer's local id.
                                var listRespostaItem = await respostaItemRepo.GetAllItems(p => p.formId == respostaFinalizada.formId && p.recCreatedBy.ToLower() == currentUser.ToLower() && p.answerId == respostaFinalizada.answerId).ToListAsync();
                                var apiUploadService = new CyroTro.Services.ApiUploadService();
                                foreach (var respostaItemQuestao in listRespostaItem)
                                {
                                    if (respostaItemQuestao.HasImageSign.HasValue)
                                    {
                                        // For a signature or image item, answerText holds a local
                                        // file path. The file is uploaded and its returned id is
                                        // stored as guidFile before the item is sent.
                                        if (respostaItemQuestao.HasImageSign.Value && !string.IsNullOrEmpty(respostaItemQuestao.answerText) && File.Exists(respostaItemQuestao.answerText))
                                        {
                                            // Each upload call sends one file, so index 0 holds
                                            // its id.
                                            var listIdsImage = await apiUploadService.UploadFiles(new[] { respostaItemQuestao.answerText });
                                            respostaItemQuestao.guidFile = listIdsImage[0].ToString();
                                            listFilesDel.Add(respostaItemQuestao.answerText);
                                        }
                                    }

                                    // Same test as the outer eligibility check minus the 12-hour
                                    // read-only case: a read-only answer that is neither resent
                                    // nor isFinishNotSync only has its files uploaded, not its
                                    // items or its answer.
                                    if (respostaFinalizada.isReadOnly == false || respostaFinalizada.isResend || respostaFinalizada.isFinishNotSync)
                                    {
                                        // answerItemId is zeroed before sending and then replaced
                                        // by the id the server returns, which the attachments
                                        // below need.
                                        respostaItemQuestao.answerItemId = 0;
                                        respostaItemQuestao.recModifiedBy = currentUser;
                                        var itemSend = await SyncServiceAPI.SendFormAnswerItem(currentUser, systemCode, appId, respostaItemQuestao);
                                        respostaItemQuestao.answerItemId = itemSend.answerItemId;
                                    }

                                    // Attachments link to their item through the item's local
                                    // IdSqlite.
                                    var listAttachFiles = await attachFileRepo.GetAllItems(p => p.idReferenceKey == respostaItemQuestao.IdSqlite && p.recCreatedBy.ToLower() == currentUser.ToLower()).ToListAsync();
                                    if (listAttachFiles.Count > 0)
                                    {
                                        foreach (var attaFile in listAttachFiles)
                                        {
                                            // Files missing from disk are skipped without error
                                            // and are not sent.
                                            if (!string.IsNullOrEmpty(attaFile.filePath) && File.Exists(attaFile.filePath))
                                            {
                                                var listIdsFiles = await apiUploadService.UploadFiles(new[] { attaFile.filePath });

                                                var itemFile = new FormRespostaItemAttach();
                                                itemFile.formId = respostaItemQuestao.formId;
                                                itemFile.answerId = respostaItemQuestao.answerId;
                                                itemFile.questionId = respostaItemQuestao.questionId;
                                                // Uses the server answerItemId set above, so this
                                                // step must come after SendFormAnswerItem.
                                                itemFile.answerItemId = respostaItemQuestao.answerItemId;
                                                itemFile.fileName = Path.GetFileName(attaFile.filePath);
                                                itemFile.fileType = attaFile.typeId;
                                                itemFile.guidFile = listIdsFiles[0].ToString();

                                                if (respostaFinalizada.isReadOnly == false || respostaFinalizada.isResend || respostaFinalizada.isFinishNotSync)
                                                {
                                                    itemFile.recModifiedBy = currentUser;
                                                    await SyncServiceAPI.SendFormAnswerAttach(currentUser, systemCode, appId, itemFile);
                                                }

                                                // Queued for deletion even when the file was only
                                                // uploaded and not sent.
                                                listFilesDel.Add(attaFile.filePath);
                                            }
                                        }
                                    }
                                }

                                if (respostaFinalizada.isReadOnly == false || respostaFinalizada.isResend || respostaFinalizada.isFinishNotSync)
                                {
                                    // isSyncNow is stored before the answer itself is sent, which
                                    // keeps the answer out of the candidate query while it is in
                                    // flight. If the send throws, the finally block below sets it
                                    // back to false.
                                    respostaFinalizada.recmodifiedby = currentUser;
                                    respostaFinalizada.isSyncNow = true;
                                    respostaFinalizada.isFinishNotSync = false;
                                    //Respota esta como lida, mais vai ser enviada aqui
                                    await respostaRepo.SaveAsync(respostaFinalizada);
                                    
                                    // The answer header is sent last, after all of its items and
                                    // attachments.
                                    await SyncServiceAPI.SendFormAnswer(currentUser, systemCode, appId, respostaFinalizada);
                                }

                                // The local row and the collected files are removed once
                                // everything has been sent.
                                await DeleteAnswerFinish(currentUser, respostaFinalizada, listFilesDel);
                                answerDeleted = true;
                                // A refresh is needed only when an earlier failure log existed,
                                // since that log is deleted next.
                                refreshLog = refreshLog || logExist != null;
                                await logSyncRepo.DeleteByIdReference(respostaFinalizada.id, currentUser);
                            }
                            catch (SOLRITRACustomInspectionAlreadyCompletedApiException exCustom)
                            {
                                // The server already holds this inspection. The local copy is
                                // marked cloud and read-only, saved, then deleted along with its
                                // files, which are gathered anew because null is passed.
                                respostaFinalizada.isCloud = true;
                                respostaFinalizada.isReadOnly = true;
                                respostaFinalizada.isFinishNotSync = false;
                                await respostaRepo.SaveAsync(respostaFinalizada);

                                await DeleteAnswerFinish(currentUser, respostaFinalizada, null);

                                // Reuses this answer's InspecaoRespondida log if one exists, so
                                // repeated hits do not add rows, and records the server's
                                // statusMessage as unread.
                                logExist = await logSyncRepo.GetFirst((x) => x.keyReference == respostaFinalizada.id && x.usuario.ToLower() == currentUser.ToLower() && x.status == StatusLogSincronismo.InspecaoRespondida);
                                if (logExist == null)
                                    logExist = new LogSincronismoModel();

                                logExist.usuario = currentUser;
                                logExist.dataLog = DateTime.Now;
                                logExist.status = StatusLogSincronismo.InspecaoRespondida;
                                logExist.keyReference = respostaFinalizada.id;
                                logExist.logType = TipoLogSincronismo.AnswerType;
                                logExist.mensagemErro = exCustom.statusMessage;
                                logExist.DescriptionLog = respostaFinalizada.description;
                                logExist.LocalDescriptionLog = respostaFinalizada.localDescription;
                                logExist.isRead = false;
                                logExist.tryCount = 0;
                                await logSyncRepo.SaveAsync(logExist);
                                // answerDeleted keeps the finally block from saving the row that
                                // was just removed.
                                answerDeleted = true;
                                sendSuccess = false;
                                refreshLog = true;
                            }
                            catch (Exception ex)
                            {

                                // Any other failure creates or updates the ErroEnviar log. A new
                                // log starts at tryCount 0, so the first failure stores 1, and
                                // that count drives the backoff above.
                                if (logExist == null)
                                    logExist = new LogSincronismoModel();

                                logExist.usuario = currentUser;
                                logExist.dataLog = DateTime.Now;
                                logExist.status = StatusLogSincronismo.ErroEnviar;
                                logExist.keyReference = respostaFinalizada.id;
                                logExist.logType = TipoLogSincronismo.AnswerType;
                                logExist.mensagemErro = ex.Message;
                                logExist.isRead = false;
                                logExist.tryCount = logExist.tryCount + 1;
                                await logSyncRepo.SaveAsync(logExist);
                                sendSuccess = false;
                                refreshLog = true;
                            }
                            finally
                            {
                                // Runs after success and after both catches; a deleted answer is
                                // left alone.
                                if (!answerDeleted)
                                {
                                    // A failed answer becomes read-only with isResend set. That
                                    // passes the eligibility test on the next run and keeps the
                                    // item and answer sends enabled.
                                    if (!sendSuccess)
                                    {
                                        if (!respostaFinalizada.isReadOnly)
                                        {
                                            respostaFinalizada.isReadOnly = true;
                                            respostaFinalizada.isFinishNotSync = false;
                                        }

                                        respostaFinalizada.isResend = true;
                                    }

                                    // Cleared in every case where the answer survives, so the
                                    // candidate query picks it up again.
                                    respostaFinalizada.isSyncNow = false;
                                    await respostaRepo.SaveAsync(respostaFinalizada);
                                }
                            }
                        }
                    }
                }
            }
            return refreshLog;
        }


        /// <summary>
        /// Deletes one answer's local row by IdSqlite, and then its files. When listFilesDel is
        /// null, the file list is rebuilt from the same sources the send loop uses: signature
        /// images named in answerText and the existing attachment files of each item. The row is
        /// deleted before the files, and a file already gone by then is skipped.
        /// </summary>
        public async Task DeleteAnswerFinish(string currentuser, FormResposta respostaFinalizada, List<string> listFilesDel)
        {
            if (listFilesDel == null)
            {
                listFilesDel = new List<string>();
                var listRespostaItem = await respostaItemRepo.GetAllItems(p => p.formId == respostaFinalizada.formId && p.recCreatedBy.ToLower() == currentuser.ToLower() && p.answerId == respostaFinalizada.answerId).ToListAsync();
                foreach (var respostaItemQuestao in listRespostaItem)
                {
                    if (respostaItemQuestao.HasImageSign.HasValue)
                    {
                        if (respostaItemQuestao.HasImageSign.Value && !string.IsNullOrEmpty(respostaItemQuestao.answerText) && File.Exists(respostaItemQuestao.answerText))
                        {
                            listFilesDel.Add(respostaItemQuestao.answerText);
                        }
                    }

                    var listAttachFiles = await attachFileRepo.GetAllItems(p => p.idReferenceKey == respostaItemQuestao.IdSqlite && p.recCreatedBy.ToLower() == currentuser.ToLower()).ToListAsync();
                    if (listAttachFiles.Count > 0)
                    {
                        foreach (var attaFile in listAttachFiles)
                        {
                            if (!string.IsNullOrEmpty(attaFile.filePath) && File.Exists(attaFile.filePath))
                            {
                                listFilesDel.Add(attaFile.filePath);
                            }
                        }
                    }
                }
            }

            await respostaRepo.DeleteById(respostaFinalizada.IdSqlite);
            foreach (var itemDel in listFilesDel)
            {
                // Checked again because the list may hold paths that were tested earlier.
                if (File.Exists(itemDel))
                    File.Delete(itemDel);
            }
        }

        /// <summary>
        /// Builds the inspection list: first the local answers that pass the filters, then server
        /// answers not held locally, marked as cloud. Returns an empty list when the application
        /// context has no user. Errors from the server part are caught, so local results are still
        /// returned when offline or when the API fails.
        /// </summary>
        public async Task<IEnumerable<FormResposta>> GetInspectionsByFilter(string currentUser, string systemCode, int appId, string description, FormRespostaStatusEnum? status, DateTime? initialDate, DateTime? finalDate, TipoDataInspecaoEnum? dateType)
        {
            var listRespostasReturn = new List<FormResposta>();

            if (SOLRITRAApplication.contexto.User != null && !string.IsNullOrEmpty(SOLRITRAApplication.contexto.User))
            {
                // Loads every local answer for the user or their group, newest dueDate first; the
                // filters below run in memory.
                var listFormAnswerDB = await respostaRepo.GetAllItems().Where(x => x.userCode.ToLower() == currentUser.ToLower() || x.userCodeGroup.ToLower() == currentUser.ToLower()).OrderByDescending(p => p.dueDate).ToListAsync();
                foreach (var formResposta in listFormAnswerDB)
                {
                    var useItem = true;
                    if (dateType != null)
                    {
                        DateTime? filterDate = null;
                        // Other dateType values leave filterDate null, which turns off the date
                        // filter.
                        switch (dateType.Value)
                        {
                            case TipoDataInspecaoEnum.Criacao:
                                filterDate = formResposta.reccreatedon;
                                break;
                            case TipoDataInspecaoEnum.Agendamento:
                                filterDate = formResposta.dueDate;
                                break;
                        }
                        // The range applies only when both ends are given; it compares calendar
                        // dates and includes both ends. Example: a range from the 10th to the 12th
                        // keeps an answer due on the 12th at 23:00 and drops one due on the 13th.
                        if (filterDate != null && initialDate != null && finalDate != null)
                        {
                            if (initialDate.Value.Date > filterDate.Value.Date || finalDate.Value.Date < filterDate.Value.Date)
                                useItem = false;
                        }
                    }

                    if (!string.IsNullOrEmpty(description))
                    {
                        // Case-insensitive substring match on description.
                        if (!formResposta.description.ToUpper().Contains(description.ToUpper()))
                            useItem = false;
                    }

                    if (status != null)
                    {
                        if ((int)status.Value != formResposta.statusId)
                            useItem = false;
                    }

                    if (useItem)
                    {
                        // The form comes from the local store; if it is missing, the answer keeps
                        // whatever form it already had.
                        var formById = await formRepo.GetFirst(p => p.formId == formResposta.formId);
                        if (formById != null)
                            formResposta.form = formById;

                        formResposta.status = FormRespostaStatusService.GetStatus((FormRespostaStatusEnum)formResposta.statusId);
                        listRespostasReturn.Add(formResposta);
                    }
                }

                var logApi = new StringBuilder();
                try
                {
                    var userParam = await userParamsRepo.GetItem(currentUser);

                    var config = SOLRITRAApplication.GetConfigLib();
                    // The server is asked only on a base that is not IsBaseExemplo, with an access
                    // token, a connection and stored user parameters, whose offset is sent with
                    // the dates.
                    if (!config.IsBaseExemplo && !string.IsNullOrEmpty(config.UltimoUsuario.accessToken) && SOLRITRAConnectivity.ExisteConexaoInternet() && userParam != null)
                    {
                        // Names the server field that the date range applies to: the creation date
                        // unless dateType is Agendamento.
                        string findDateString = "recCreatedOn";
                        if (dateType != null)
                        {
                            switch (dateType.Value)
                            {
                                case TipoDataInspecaoEnum.Agendamento:
                                    findDateString = "dueDate";
                                    break;
                            }
                        }

                        var listFormAnswersApi = await SyncServiceAPI.GetFormAnswers(new FormParamsApiClass
                        {
                            UserCodeSync = currentUser,
                            SystemCode = systemCode,
                            AppId = appId,
                            InitialDate = initialDate,
                            FinalDate = finalDate,
                            Offset = userParam.offset,
                            Description = description,
                            Status = status,
                            IgnoreStatus = false,
                            FieldFindDate = findDateString,
                        });


                        if (listFormAnswersApi != null && listFormAnswersApi.items.Any())
                        {
                            // Unlike in Sincronizar, the form ids are deduplicated here.
                            List<int> listIdForm = listFormAnswersApi.items.Select(s => s.formId).Distinct().ToList();

                            var listForms = await SyncServiceAPI.GetForms(new FormParamsApiClass
                            {
                                UserCodeSync = currentUser,
                                SystemCode = systemCode,
                                AppId = appId,
                            }, listIdForm);

                            foreach (var formRespostaApi in listFormAnswersApi.items)
                            {
                                // Verifica se inspeção existe na lista, caso exista nao vai colocar novamente, pois vai ser sincronizada no proximo sync
                                if (!listFormAnswerDB.Any(a => a.formId == formRespostaApi.formId && a.answerId == formRespostaApi.answerId))
                                {
                                    // The form comes from the batch fetched above; if the server
                                    // did not return it, form is left as received.
                                    Form formById = null;
                                    if (listForms != null && listForms.items.Any())
                                    {
                                        formById = listForms.items.FirstOrDefault(p => p.formId == formRespostaApi.formId);
                                    }

                                    if (formById != null)
                                        formRespostaApi.form = formById;

                                    // Finished server answers open read-only. isCloud marks them
                                    // for GetInspectionsDetailCloudByFilter to copy onto the
                                    // device, and syncDate is stamped from the device clock.
                                    formRespostaApi.isReadOnly = formRespostaApi.statusId == (int)FormRespostaStatusEnum.Finalizado;
                                    formRespostaApi.isCloud = true;
                                    formRespostaApi.syncDate = DateTime.Now;
                                    formRespostaApi.status = FormRespostaStatusService.GetStatus((FormRespostaStatusEnum)formRespostaApi.statusId);
                                    // Cloud answers are appended after the local ones, not merged
                                    // into the dueDate order.
                                    listRespostasReturn.Add(formRespostaApi);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    logApi.AppendLine(ex.Message);
                }
            }
            return listRespostasReturn;
        }

        /// <summary>
        /// Prepares an answer for opening. For a cloud answer it stores the form locally,
        /// optionally refetches the answer from the server and saves it locally, and when online
        /// downloads missing questions, answer items, images and attachments. Whichever branch
        /// runs, the answer then becomes the context's current answer and its questions are loaded.
        /// </summary>
        public async Task<FormResposta> GetInspectionsDetailCloudByFilter(string currentUser, string systemCode, int appId, bool isGetAnswer, FormResposta formAnswer)
        {
            if (SOLRITRAApplication.contexto.User != null && formAnswer.isCloud)
            {
                // The form is saved only when the local store lacks that formId.
                if ((formAnswer.form != null && (await formRepo.GetFirst(x => x.formId == formAnswer.form.formId)) == null))
                {
                    await formRepo.SaveAsync(formAnswer.form);
                }

                if (isGetAnswer)
                {
                    // CustomFilter selects exactly this formId and answerId, for example
                    // formId=3&answerId=41.
                    var listFormAnswersApi = await SyncServiceAPI.GetFormAnswers(new FormParamsApiClass
                    {
                        UserCodeSync = currentUser,
                        SystemCode = systemCode,
                        AppId = appId,
                        CustomFilter = string.Format("formId={0}&answerId={1}", formAnswer.formId, formAnswer.answerId)
                    });

                    // The refetched object carries no local id, so the caller's IdSqlite is copied
                    // onto it.
                    var idCurrentSqlite = 0;
                    if (formAnswer != null)
                        idCurrentSqlite = formAnswer.IdSqlite;

                    formAnswer = listFormAnswersApi.items.FirstOrDefault();
                    if (formAnswer != null)
                        formAnswer.IdSqlite = idCurrentSqlite;
                }


                // Saved when no local answer for this user has the same formId and answerId, or
                // whenever a fresh copy was fetched. isCloud becomes false because the answer now
                // lives on the device.
                if ((await respostaRepo.GetFirst(x => x.formId == formAnswer.formId && x.answerId == formAnswer.answerId
                                                    && (x.userCode.ToLower() == currentUser.ToLower() || x.userCodeGroup.ToLower() == currentUser.ToLower()))) == null || (isGetAnswer && formAnswer != null))
                {
                    formAnswer.isReadOnly = formAnswer.statusId == (int)FormRespostaStatusEnum.Finalizado;
                    formAnswer.isCloud = false;
                    await respostaRepo.SaveAsync(formAnswer);
                }



                var config = SOLRITRAApplication.GetConfigLib();

                var userParam = await userParamsRepo.GetItem(currentUser);
                if (!config.IsBaseExemplo && !string.IsNullOrEmpty(config.UltimoUsuario.accessToken) && SOLRITRAConnectivity.ExisteConexaoInternet() && userParam != null)
                {
                    // Questions and question items are downloaded only when none exist locally for
                    // the form; they are stored with SaveList rather than SaveInsertUpdate.
                    if ((await questaoRepo.GetFirst(x => x.formId == formAnswer.formId)) == null)
                    {
                        var listFormQuestionApi = await SyncServiceAPI.GetFormQuestion(currentUser, systemCode, appId, null, null, new List<int> { formAnswer.formId });
                        var listFormQuestionItemsApi = await SyncServiceAPI.GetFormQuestionItems(currentUser, systemCode, appId, null, null, new List<int> { formAnswer.formId });


                        if (listFormQuestionApi != null && listFormQuestionApi.items.Any())
                            await questaoRepo.SaveList(listFormQuestionApi.items);

                        if (listFormQuestionItemsApi != null && listFormQuestionItemsApi.items.Any())
                            await questaoItemRepo.SaveList(listFormQuestionItemsApi.items);
                    }

                    // Answer items are downloaded only when this user has none for the answer, so
                    // opening it a second time does not duplicate them.
                    if ((await respostaItemRepo.GetFirst(x => x.formId == formAnswer.formId && x.answerId == formAnswer.answerId && x.recCreatedBy.ToLower() == currentUser.ToLower())) == null)
                    {
                        var listFormAnswerItemApi = await SyncServiceAPI.GetFormAnswerItems(currentUser, systemCode, appId, new List<int> { formAnswer.answerId });
                        if (listFormAnswerItemApi != null && listFormAnswerItemApi.items.Any())
                        {
                            var mainDir = Xamarin.Essentials.FileSystem.AppDataDirectory;
                            var apiDownloadService = new CyroTro.Services.ApiDownloadService();

                            foreach (var itemAnswer in listFormAnswerItemApi.items)
                            {
                                //Caso for imagem vai baixar
                                if (itemAnswer.imageId > 0 && !string.IsNullOrEmpty(itemAnswer.answerText))
                                {
                                    // The name taken from answerText is overwritten on the next
                                    // line; only the new path is used.
                                    var fileNameImage = System.IO.Path.GetFileName(itemAnswer.answerText);
                                    // The server file name is replaced by a timestamped name with
                                    // the image id, so images in the same second get their own path.
                                    fileNameImage = System.IO.Path.Combine(mainDir, string.Format("IMG_{0}_{1}{2}", DateTime.Now.ToString("yyMMddHHmmss"), itemAnswer.imageId, ".png"));
                                    // After the download, answerText holds the local path and
                                    // HasImageSign is true, which is the shape
                                    // SendCompletedInspections reads when it uploads an image.
                                    await apiDownloadService.DowloadImagem(itemAnswer.imageId, fileNameImage);
                                    itemAnswer.answerText = fileNameImage;
                                    itemAnswer.HasImageSign = true;
                                }

                                // The server answerItemId is kept for the attachment lookup, and
                                // the local copy is stored with answerItemId 1.
                                var answerItemIdApi = itemAnswer.answerItemId;
                                itemAnswer.answerItemId = 1;
                                itemAnswer.recCreatedBy = currentUser;
                                await respostaItemRepo.SaveAsync(itemAnswer);

                                // Read back by answerId, questionId, answerItemId 1 and creator to
                                // get the stored row's IdSqlite, which the attachments reference.
                                var respItem = await respostaItemRepo.GetFirst(x => x.answerId == itemAnswer.answerId && x.questionId == itemAnswer.questionId && x.answerItemId == itemAnswer.answerItemId && x.recCreatedBy.ToLower() == currentUser.ToLower());
                                if (respItem != null)
                                {
                                    var listFormItemsAttach = await SyncServiceAPI.GetFormAnswerItemsAttach(itemAnswer.answerId, answerItemIdApi);
                                    if (listFormItemsAttach != null && listFormItemsAttach.items.Any())
                                    {
                                        foreach (var itemAtt in listFormItemsAttach.items)
                                        {
                                            // Only the last path segment of the server file name
                                            // is kept and joined to the app data directory; a null
                                            // name becomes empty.
                                            var fileName = System.IO.Path.Combine(mainDir, System.IO.Path.GetFileName(itemAtt.fileName ?? string.Empty));
                                            // Names that still resolve outside the directory, or
                                            // to the directory itself, are skipped.
                                            if (!IsInsideDirectory(mainDir, fileName))
                                                continue;
                                            await apiDownloadService.DowloadArquivo(itemAtt.fileId, fileName);
                                            var dbAttachFile = new CyroTro.Models.AttachFileModel();
                                            dbAttachFile.idReferenceKey = respItem.IdSqlite;
                                            dbAttachFile.typeId = itemAtt.fileType;
                                            dbAttachFile.filePath = fileName;
                                            // Attachments of a read-only answer get canDelete
                                            // false.
                                            dbAttachFile.canDelete = !formAnswer.isReadOnly;
                                            dbAttachFile.recCreatedBy = currentUser;
                                            await attachFileRepo.SaveAsync(dbAttachFile);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            // Runs for non-cloud answers as well, and uses the refetched object when one was
            // fetched.
            RMSQApplication.GetContexto().RespostaAtual = formAnswer;

            await RMSQApplication.GetContexto().GetQuestoes(formAnswer);

            return formAnswer;
        }

        /// <summary>
        /// Tells whether filePath resolves strictly under baseDir, using a case-sensitive
        /// comparison. The base is normalized to end in exactly one separator, so a sibling such as
        /// /data/app2/x does not match /data/app. Example with base /data/app: /data/app/a.png is
        /// inside; /data/app/.. resolves to /data and is not; /data/app/ itself fails the length
        /// test.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string filePath)
        {
            var basePath = System.IO.Path.GetFullPath(baseDir).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            var fullPath = System.IO.Path.GetFullPath(filePath);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal) && fullPath.Length > basePath.Length;
        }
    }
}
