/*
 * Runs the inspection app's startup, login, logout, background sync and the navigation into
 * inspections. OnStart chooses one of three paths for the saved user: the QR-code setup page, the
 * login page or an automatic EntrarAplicativo. A successful login starts a repeating timer that
 * drives OnSincronismoAutomatico, runs a first sync, opens Home and replays the notification
 * payload kept since construction. Each sync writes a LogSincronismoModel row, and
 * RefreshNotificationByInspection turns push payloads into log rows and local FormResposta
 * records. The shared contexto holds the current user, answer, question list and question index,
 * and clearing its User in Logout stops the timer at its next tick.
 */
namespace MinhaQualidade
{
    using MinhaQualidade.Views;
    using CyroTro.Models;
    using CyroTro.Qualidade;
    using CyroTro.Qualidade.Enums;
    using CyroTro.Qualidade.Exceptions;
    using CyroTro.Qualidade.Models;
    using CyroTro.Qualidade.Repository;
    using CyroTro.Qualidade.Services;
    using CyroTro.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public partial class App : RMSQApplication
    {
        /// <summary>
        /// Application id sent with CodSistema on each SyncManager sync and cloud detail call, and
        /// stored in the shared contexto by the constructor.
        /// </summary>
        public const int APP_ID_MINHAQUALIDADE = 1000;

        /// <summary>
        /// System code returned by GetCodSistema and sent to the server on each sync.
        /// </summary>
        public const string CodSistema = "M";

        // Intervalo em segundos ( 1 minuto )

        public const int IntervaloTempoSincronismo = 60;

        /// <summary>
        /// Set to true by OnStart when the saved login is more than 24 hours old, in which case the
        /// login page is shown instead of logging in.
        /// </summary>
        public static bool loginAutomatico { get; set; }

        /// <summary>
        /// Notification payload given to the constructor; EntrarAplicativo replays it after each
        /// successful login through RefreshNotificationByInspection with goInspection set.
        /// </summary>
        public IDictionary<string, string> dataNotifyInspection { get; set; }

        public static HomePage homePage { get; set; }

        // True while the automatic sync timer runs; it ends at its first tick after a logout.
        bool sincronismoAgendado;

        public App(IDictionary<string, string> dataNotify)
        {
            // The resource culture is set before InitializeComponent and before the shell is
            // built, so text loaded from Resx uses that culture.
            Resx.Resources.Culture = this.cultureInfo;

            //Registra a rota de todas as páginas de conteúdo da aplicação
            Routing.RegisterRoute(nameof(HomePage), typeof(HomePage));
            Routing.RegisterRoute(nameof(SearchPage), typeof(SearchPage));
            Routing.RegisterRoute(nameof(NewInspectionPage), typeof(NewInspectionPage));
            Routing.RegisterRoute(nameof(NotificationPage), typeof(NotificationPage));

            //Habilita flag de uso de recursos experimentais de exibição de video
            Device.SetFlags(new[] { "MediaElement_Experimental" });

            InitializeComponent();

            // The shared contexto is created before AppShell is assigned, so code run from the
            // shell already finds CodSistema and IdAplicativo.
            CyroTro.SOLRITRAApplication.contexto = new Models.Contexto()
            {
                CodSistema = App.CodSistema,
                IdAplicativo = App.APP_ID_MINHAQUALIDADE
            };

            this.dataNotifyInspection = dataNotify;

            Current.MainPage = new AppShell();
        }

        protected async Task RemoveRegistrosLogAntigos()
        {
            try
            {
                // Remove registros de log antigos
                LogSincronismoRepository repository = new LogSincronismoRepository();
                DateTime data7diasAtras = DateTime.Now.AddDays(-7);
                DateTime data30diasAtras = DateTime.Now.AddDays(-30);
                // Deletes logs older than 7 days unless they are AnswerType or Alert, and Alert
                // logs older than 30 days; AnswerType logs are kept whatever their age. For
                // example, a 10-day-old sync log is deleted while a 10-day-old Alert stays until
                // day 30.
                var listLog = await repository.GetAllItems(p=> ( p.dataLog < data7diasAtras && ( p.logType != TipoLogSincronismo.AnswerType && p.logType != TipoLogSincronismo.Alert ) ) || ( p.dataLog < data30diasAtras && p.logType == TipoLogSincronismo.Alert ) ).ToListAsync();

                // Rows are deleted one at a time, each awaited; a failure partway leaves the
                // remaining rows in place.
                foreach (var log in listLog)
                {
                    await repository.DeleteAsync(log);
                }
            }
            catch (Exception)
            {
                //deixa passar, pois se der erro, deixa a historico de log grande pra qdo houver pesquisa histórica.
            }
        }

        /// <summary>
        /// Timer body: the sync is queued on the main thread and not awaited, and returning true
        /// lets the Device timer repeat unless the timer lambda in EntrarAplicativo stops it first.
        /// </summary>
        public bool OnSincronismoAutomatico()
        {
            Device.BeginInvokeOnMainThread(async () => {
                await OnSincronismoAutomaticoAsync(this.OnSincronismoFinalizado);
            });

            return true;
        }

        /// <summary>
        /// Used as the sync callback; reloads the inspection list only when Home is the visible
        /// page, so a sync ending on any other page leaves the UI untouched.
        /// </summary>
        public void OnSincronismoFinalizado()
        {
            if (Shell.Current.CurrentPage is HomePage)
            {
                (Shell.Current.CurrentPage.BindingContext as ViewModels.HomeViewModel).RecarregaListagemCommand.Execute(null);
            }
        }

        public async Task OnSincronismoAutomaticoAsync(Action callback)
        {
            // The log row gets the user and start time before syncing, so the finally block can
            // persist it whether the sync succeeded or threw.
            LogSincronismoModel log = new LogSincronismoModel()
            {
                usuario = GetContexto().User,
                dataLog = DateTime.Now
            };
            // Holds Sincronizar's result, which decides whether the tab bar is refreshed after the
            // log is saved; it stays false when the sync throws.
            bool refreshLog = false;
            try
            {
                //Faz o sincronismo
                refreshLog = await new SyncManager().Sincronizar(GetContexto().User, App.CodSistema, APP_ID_MINHAQUALIDADE);

                log.status = StatusLogSincronismo.Sucesso;
            }
            catch (Exception e)
            {
                // A failure is recorded as ErroEnviar with the exception message and not rethrown,
                // so callers such as the timer never see sync errors.
                log.status = StatusLogSincronismo.ErroEnviar;
                log.mensagemErro = e.Message;
            }
            finally
            {
                await new LogSincronismoRepository().InsertAsync(log);

                // The callback runs after the log is saved, also when the sync failed.
                if (callback != null)
                {
                    callback();
                }

                if (refreshLog)
                {
                    AppShell.GetApp().RefreshTabBar();
                }
            }
        }

        public override string GetCodSistema()
        {
            return App.CodSistema;
        }

        public static App GetApp()
        {
            // Casts Application.Current, so it holds only while the running application is this
            // class.
            return (App)Current;
        }

        public static MinhaQualidade.Models.Contexto GetContexto()
        {
            // Returns the contexto created in the constructor, cast to this app's Contexto type.
            return (MinhaQualidade.Models.Contexto)contexto;
        }

        /// <summary>
        /// Returns false after an alert when the server check fails, and true once sync has
        /// started, Home is shown and the stored notification payload is handled.
        /// </summary>
        public async Task<bool> EntrarAplicativo(string login, string encryptedPass)
        {
            // The user goes into contexto before the server check so later calls read it;
            // IsUnderInspection is reset because a new session starts outside any inspection.
            CyroTro.SOLRITRAApplication.contexto.User = login;
            SyncManager.IsUnderInspection = false;

            try
            {
                // The Firebase token is sent with the credentials and the notify app id from
                // MinhaQualidadeConsts.
                var token = SOLRITRADependencyService.Get<IFirebaseService>().GetToken();

                await new SyncManager().ConsistirRequisitos(login, encryptedPass, token, MinhaQualidadeConsts.MINHAS_INSPECOES_NOTIFYAPPID);
            }
            catch (CustomAccessApiException e)
            {
                // Access errors carry a server message that is shown as is; any other error below
                // shows a generic message and always logs out.
                await Shell.Current.DisplayAlert(Resx.Resources.MsgAtencao, e.Message, Resx.Resources.OK);

                //Faz logout caso não tenha na tela de login
                if (!(Shell.Current.CurrentPage is LoginPage))
                {
                    await GetApp().Logout();
                }

                return false;
            }
            catch (Exception)
            {
                //Notifica erro para usuário
                await Shell.Current.DisplayAlert(Resx.Resources.MsgAtencao, Resx.Resources.MsgErroAcessarAPI, Resx.Resources.OK);

                // Faz logout
                await GetApp().Logout();

                return false;
            }

            // Inicia o timer de sincronismo automático, se ainda não estiver rodando
            if (!sincronismoAgendado)
            {
                sincronismoAgendado = true;
                // Device.StartTimer repeats while the lambda returns true. Each tick stores
                // whether a user is set into sincronismoAgendado; with an empty user the &&
                // short-circuits, no sync runs, the timer stops and the flag is false, so the next
                // login starts a new timer. The flag also keeps repeated logins from starting a
                // second timer.
                Device.StartTimer(TimeSpan.FromSeconds(App.IntervaloTempoSincronismo), () => (sincronismoAgendado = !string.IsNullOrEmpty(GetContexto().User)) && OnSincronismoAutomatico());
            }

            // apos autenticado faz sincronismo automático
            UserParam userParam = await new Repository.UserParamsRepository().GetFirst(p => p.userCode == login);

            // With no saved params or on the first sync the sync is awaited, so Home opens with
            // data; otherwise it runs without awaiting and Home opens at once, with
            // OnSincronismoFinalizado reloading the list when it ends.
            if (userParam == null || (userParam != null && userParam.IsPrimeiroSincronismo()) )
            {
                await OnSincronismoAutomaticoAsync(this.OnSincronismoFinalizado);
            }
            else
            {
                OnSincronismoAutomaticoAsync(this.OnSincronismoFinalizado);
            }

            // Adiciona a tela de Home na navegação
            var lastPage = Shell.Current.Navigation.NavigationStack.LastOrDefault();

            // Avoids stacking a second Home: a Home already on top just reloads its list.
            if (lastPage is Views.HomePage)
            {
                (lastPage.BindingContext as ViewModels.HomeViewModel).RecarregaListagemCommand.Execute(null);
            }
            else
            {
                await Shell.Current.Navigation.PushAsync(new Views.HomePage(), true);
            }

            // Replays the stored payload; goInspection true lets it open the notified inspection,
            // and callByFireBase false lets it reuse an existing Alerta log row.
            await RefreshNotificationByInspection(this.dataNotifyInspection, true, false);
            AppShell.GetApp().RefreshTabBar();

            return true;
        }

        /// <summary>
        /// Clearing contexto.User ends the session and makes the sync timer stop at its next tick.
        /// </summary>
        public async Task Logout()
        {
            Models.Contexto contexto = GetContexto();
            SyncManager.IsUnderInspection = false;
            contexto.User = string.Empty;

            var lastPage = Shell.Current.Navigation.NavigationStack.LastOrDefault();

            // Redireciona para tela de login
            if (lastPage != null && !(lastPage is Views.HomePage))
            {
                // When the top page is not Home, LoginPage is inserted under it and the top page
                // popped, so LoginPage takes its place; with Home on top or an empty stack
                // LoginPage is pushed instead.
                Shell.Current.Navigation.InsertPageBefore(new Views.LoginPage(), lastPage);
                await Shell.Current.Navigation.PopAsync();
            }
            else
            {
                await Shell.Current.Navigation.PushAsync(new Views.LoginPage(), true);
            }
        }

        protected async override void OnStart()
        {
            ConfigLib configLib = CyroTro.SOLRITRAApplication.GetConfigLib();

            // Log cleanup is queued on the main thread and runs apart from the login branch below.
            Device.BeginInvokeOnMainThread(async () => { await RemoveRegistrosLogAntigos(); });

            // Checks in order: no server URL outside the sample base opens QR-code setup, an
            // unsaved password shows login, and a saved encrypted password logs in again unless
            // stale. With savePassword set but no stored password no branch runs.
            if (string.IsNullOrEmpty(configLib.UrlServidor) && !configLib.IsBaseExemplo)
            {
                await Shell.Current.Navigation.PushAsync(new Views.QRCodePage(), true);
            }
            else if (!configLib.UltimoUsuario.savePassword)
            {
                await App.GetApp().Logout();
            }
            else if (!string.IsNullOrEmpty(configLib.UltimoUsuario.encryptedPassword))
            {
                // Example: a last login 25 hours ago gives 25 > 24, so loginAutomatico is set and
                // the login page shown; 23 hours logs in directly.
                if ((DateTime.Now - configLib.UltimoUsuario.lastLoginDate).TotalHours > 24)
                {
                    loginAutomatico = true;
                    await App.GetApp().Logout();
                }
                else
                {
                    await EntrarAplicativo(configLib.UltimoUsuario.login, configLib.UltimoUsuario.encryptedPassword);
                }
            }
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        public override string GetApplicationName()
        {
            return "Minhas Inspeções";
        }

        /// <summary>
        /// Starts at the first question, letting the form choose list or sequence display.
        /// </summary>
        public async Task IniciarInspecao(FormResposta formResposta)
        {
            await IniciarInspecao(formResposta, null);
        }

        public async Task IniciarInspecao(FormResposta formResposta, TipoExibicaoEnum? showType)
        {
            var contexto = GetContexto();

            // conteudo da cloud pode vir mais atualizado
            if (formResposta.isCloud)
            {
                // Cloud answers are fetched again with their answers first; a server copy already
                // finished is deleted locally, the user is told and sent Home, and nothing is
                // opened.
                SyncManager syncManager = new SyncManager();

                FormResposta cloudForm = await syncManager.GetInspectionsDetailCloudByFilter(contexto.User, App.CodSistema, APP_ID_MINHAQUALIDADE, true, formResposta);

                if (cloudForm.statusId == (int)FormRespostaStatusEnum.Finalizado)
                {
                    await syncManager.DeleteAnswerFinish(contexto.User, cloudForm, null);
                    await Shell.Current.DisplayAlert(Resx.Resources.MsgAtencao, Resx.Resources.MsgValidInspecaoJaFinalizada, Resx.Resources.OK);
                    AppShell.GetApp().GoToHome();
                    return;
                }

                formResposta = cloudForm;
            }


            // From here the app counts as inside an inspection.
            SyncManager.IsUnderInspection = true;

            contexto.RespostaAtual = formResposta;
            contexto.ListFormQuestoes = await contexto.GetQuestoes(formResposta);

            // With no question list the method ends before saving the status or navigating.
            if (contexto.ListFormQuestoes == null)
            {
                return; //Não há questões?? Então saia...
            }

            // Read-only answers keep their status; editable ones are saved as EmAndamento before
            // the first question opens.
            if (!formResposta.isReadOnly)
            {
                formResposta.statusId = (int)FormRespostaStatusEnum.EmAndamento;
                await new Repository.FormRespostaRepository().SaveAsync(formResposta);
            }

            contexto.indiceQuestaoAtual = 0;
            //Captura questão atual para iniciar + resposta
            var ultimaQuestaoNaoRespondida = contexto.GetQuestaoAtual();
            // The answer entry whose questionId matches the first question becomes the current
            // RespostaItem.
            contexto.RespostaItem = formResposta.listQuestoesRespostas.Find(p => p.questionId == ultimaQuestaoNaoRespondida.questionId);

            if (formResposta.form == null)
            {
                formResposta.form = await contexto.GetForm(formResposta.formId);
            }

            // Display mode: an explicit showType wins; otherwise the form's sequentialScript picks
            // the list only when it is false, and null or true means sequence. For example,
            // showType InList opens the list page even for a sequential form.
            var isSequential = true;

            if (showType.HasValue)
            {
                isSequential = showType == TipoExibicaoEnum.Sequence;
            }
            else if (formResposta.form.sequentialScript.HasValue)
            {
                if (formResposta.form.sequentialScript == false)
                {
                    isSequential = false;
                }
            }

            if (isSequential)
            {
                var FirstPage = await contexto.GetPageQuestaoAsync();

                await Shell.Current.Navigation.PushAsync(FirstPage, true);
            }
            else
            {
                var formListPage = new Views.InspectionDetailsInListPage(formResposta, contexto.ListFormQuestoes);

                await Shell.Current.Navigation.PushAsync(formListPage, true);
            }
        }

        /// <summary>
        /// Resumes an answer at its first unanswered question and rebuilds the navigation stack so
        /// Back walks through the earlier questions.
        /// </summary>
        private async Task ContinuarInspecao(FormResposta formResposta, TipoExibicaoEnum? showType)
        {
            SyncManager.IsUnderInspection = true;

            var contexto = GetContexto();

            contexto.RespostaAtual = formResposta;
            contexto.ListFormQuestoes = await contexto.GetQuestoes(formResposta);

            if (contexto.ListFormQuestoes == null)
            {
                return; //Não há questões?? Então saia...
            }

            //Captura ultima questão sem resposta para iniciar + resposta
            var primeiraRespostaNaoRespondida = formResposta.listQuestoesRespostas.FirstOrDefault(x => !x.IsRespondido());
            // Example: entries [answered, answered, open, open] give index 2; with every entry
            // answered the index is Count + 1, past the end of the list.
            var indexPrimeiraQuestaoNRespondidaTo = (primeiraRespostaNaoRespondida == null) ?
                formResposta.listQuestoesRespostas.Count + 1 :
                formResposta.listQuestoesRespostas.IndexOf(primeiraRespostaNaoRespondida);
            contexto.indiceQuestaoAtual = indexPrimeiraQuestaoNRespondidaTo;
            var ultimaQuestaoNaoRespondida = contexto.GetQuestaoAtual();

            if (formResposta.form == null)
            {
                formResposta.form = await contexto.GetForm(formResposta.formId);
            }

            var isSequential = true;

            if (showType.HasValue)
            {
                isSequential = showType == TipoExibicaoEnum.Sequence;
            }
            else if (formResposta.form.sequentialScript.HasValue)
            {
                if (formResposta.form.sequentialScript == false)
                {
                    isSequential = false;
                }
            }

            // Sequence mode with no current question opens the finish page.
            if (ultimaQuestaoNaoRespondida is null && isSequential)
            {
                await Shell.Current.Navigation.PushAsync(new Views.FinishQuestPage(), true);
            }
            else 
            {
                if (ultimaQuestaoNaoRespondida != null && isSequential)
                {
                    contexto.RespostaItem = formResposta.listQuestoesRespostas.Find(p => p.questionId == ultimaQuestaoNaoRespondida.questionId);
                    ContentPage lastPage = await contexto.GetPageQuestaoAsync(indexPrimeiraQuestaoNRespondidaTo);

                    // The resume page is pushed first, and everything under it except Home and
                    // HeaderDetailPage is removed.
                    await PushNewPageAndRemoveBelow(lastPage);
                    
                    if (indexPrimeiraQuestaoNRespondidaTo > 0)
                    {
                        // Pages for questions 0 up to the resume index are inserted just below the
                        // resume page in ascending order, so index 3 yields q0, q1, q2, q3 on the
                        // stack. The Count - 1 bound stops at the last entry, and each page is
                        // built with indiceQuestaoAtual set to its own index.
                        for (var countRespostas = 0; countRespostas < indexPrimeiraQuestaoNRespondidaTo && countRespostas <= formResposta.listQuestoesRespostas.Count - 1; countRespostas++)
                        {
                            contexto.indiceQuestaoAtual = countRespostas;
                            var secondPage = await contexto.GetPageQuestaoAsync(countRespostas);
                            Shell.Current.Navigation.InsertPageBefore(secondPage, lastPage);
                        }
                    }
                }
                else
                {
                    var formListPage = new Views.InspectionDetailsInListPage(formResposta, contexto.ListFormQuestoes);

                    await PushNewPageAndRemoveBelow(formListPage);
                }

                // The loop leaves indiceQuestaoAtual at an earlier index, so the resume index and
                // its answer item are restored here.
                if (ultimaQuestaoNaoRespondida != null) 
                {
                    contexto.indiceQuestaoAtual = indexPrimeiraQuestaoNRespondidaTo;
                    contexto.RespostaItem = formResposta.listQuestoesRespostas.Find(p => p.questionId == ultimaQuestaoNaoRespondida.questionId);
                }
            }
        }

        /// <summary>
        /// Pushing before removing keeps refPage on top while the pages under it are dropped;
        /// ToList copies the matches first because RemovePage changes the stack.
        /// </summary>
        private async Task PushNewPageAndRemoveBelow(ContentPage refPage)
        {
            await Shell.Current.Navigation.PushAsync(refPage, true);

            var pagesToRemove = Shell.Current.Navigation.NavigationStack.Where(p => !(p is Views.HomePage) && !(p is Views.HeaderDetailPage) && p != refPage && p != null).ToList();

            foreach (var page in pagesToRemove) 
            {
                Shell.Current.Navigation.RemovePage(page);
            }
        }

        public async Task ContinuarInspecao(FormResposta formResposta)
        {
            await ContinuarInspecao(formResposta, null);
        }

        /// <summary>
        /// Editable answers resume where they stopped; read-only ones open from the first question.
        /// Both open in list mode.
        /// </summary>
        public override async Task ShowInList(FormResposta formResposta)
        {
            if (!formResposta.isReadOnly)
            {
                await ContinuarInspecao(formResposta, TipoExibicaoEnum.InList);
            }
            else
            {
                await IniciarInspecao(formResposta, TipoExibicaoEnum.InList);
            }
        }

        /// <summary>
        /// Same choice as ShowInList, but opens the questions one page at a time.
        /// </summary>
        public async Task ShowInSequence(FormResposta formResposta)
        {
            if (!formResposta.isReadOnly)
            {
                await ContinuarInspecao(formResposta, TipoExibicaoEnum.Sequence);
            }
            else
            {
                await IniciarInspecao(formResposta, TipoExibicaoEnum.Sequence);
            }
        }

        public async Task RefreshNotificationByInspection(IDictionary<string, string> data, bool goInspection, bool callByFireBase)
        {
            // Only payloads with an obj entry are handled. If obj deserializes to null, nothing is
            // logged or opened.
            if (data != null && data.ContainsKey("obj"))
            {
                var notifyModel = NotifyInspectionModel.Deserialize(data["obj"]);
                var statusLog = StatusLogSincronismo.Alerta;
                var logType = TipoLogSincronismo.Alert;

                // Type 1 means a new inspection and type 2 an updated one. Any other type is a
                // plain notice: it is logged as Alerta and never opens an inspection.
                if (notifyModel?.notificationType == (int)TipoNotificacaoAppEnum.NovaInspecao)
                {
                    statusLog = StatusLogSincronismo.NovaInspecao;
                    logType = TipoLogSincronismo.AnswerType;
                }
                else if (notifyModel?.notificationType == (int)TipoNotificacaoAppEnum.InspecaoRespondida)
                {
                    statusLog = StatusLogSincronismo.InspecaoRespondida;
                    logType = TipoLogSincronismo.AnswerType;
                }

                if (notifyModel != null)
                {
                    var isNewAnswer = true;
                    // The key pairs the form and answer ids; form 12 and answer 345 give 12|345.
                    string keyReference = string.Format("{0}|{1}", notifyModel.formId, notifyModel.answerId);
                    string codUser = string.Empty;

                    if (data.ContainsKey("Nick"))
                    {
                        codUser = data["Nick"];
                    }

                    string msgLog = string.Empty;
                    string descriptionLog = string.Empty;

                    // Inspection notifications keep the description as DescriptionLog and the Room
                    // value as the message; alerts swap the two, taking body as the description.
                    if (statusLog != StatusLogSincronismo.Alerta)
                    {
                        descriptionLog = notifyModel.description;

                        if (data.ContainsKey("Room"))
                        {
                            msgLog = data["Room"];
                        }
                    }
                    else
                    {
                        msgLog = notifyModel.description;

                        if (data.ContainsKey("body"))
                        {
                            descriptionLog = data["body"];
                        }

                        goInspection = false;
                    }

                    LogSincronismoRepository logSincronismoRepository = new LogSincronismoRepository();
                    // An existing row with the same key and user, compared case-insensitively, is
                    // updated in place. Alerta rows are reused only when the call does not come
                    // from Firebase, so each Firebase alert adds a new row.
                    var log = await logSincronismoRepository.GetFirst(x => x.keyReference == keyReference && x.usuario.ToLower() == codUser.ToLower() && (x.status == StatusLogSincronismo.NovaInspecao || x.status == StatusLogSincronismo.InspecaoRespondida || (x.status == StatusLogSincronismo.Alerta && !callByFireBase)));

                    if (log == null)
                    {
                        log = new LogSincronismoModel();
                    }

                    log.usuario = codUser;
                    log.dataLog = DateTime.Now;
                    log.status = statusLog;
                    log.logType = logType;
                    log.keyReference = string.Format("{0}|{1}", notifyModel.formId, notifyModel.answerId);
                    log.mensagemErro = msgLog;
                    log.DescriptionLog = descriptionLog;
                    log.LocalDescriptionLog = string.IsNullOrEmpty(notifyModel.localDescription) ? string.Empty : notifyModel.localDescription;

                    if (notifyModel.categoryId > 0)
                    {
                        log.CategoryObjectLog = ((CategoriaFormEnum)notifyModel.categoryId).Description();
                    }

                    // Saved rows are reset to unread with a zero try count.
                    log.isRead = false;
                    log.tryCount = 0;

                    await logSincronismoRepository.SaveAsync(log);

                    FormResposta answerExist = null;

                    if (statusLog != StatusLogSincronismo.Alerta)
                    {
                        Repository.FormRespostaRepository formRespostaRepository = new Repository.FormRespostaRepository();
                        // The local answer is searched for this user as owner or as group,
                        // case-insensitively.
                        answerExist = await formRespostaRepository.GetFirst(x => x.formId == notifyModel.formId && x.answerId == notifyModel.answerId && (x.userCode.ToLower() == codUser.ToLower() || x.userCodeGroup.ToLower() == codUser.ToLower()));

                        isNewAnswer = (answerExist == null);

                        // Serviço pode ter finalizado pelo portal
                        if (!isNewAnswer && answerExist != null && notifyModel.notificationType == (int)TipoNotificacaoAppEnum.InspecaoRespondida && answerExist.statusId == (int)FormRespostaStatusEnum.NaoIniciado)
                        {
                            // An answered notification for a local answer still NaoIniciado means
                            // it was finished elsewhere: the local copy is deleted and a Home list
                            // on top is reloaded.
                            await new SyncManager().DeleteAnswerFinish(codUser, answerExist, null);

                            var lastPage = Shell.Current.Navigation.NavigationStack.LastOrDefault();

                            if (lastPage is Views.HomePage)
                            {
                                (lastPage.BindingContext as ViewModels.HomeViewModel).RecarregaListagemCommand.Execute(null);
                            }
                        }
                        else 
                        {
                            if (answerExist == null)
                            {
                                // A missing answer is created as a cloud placeholder from the
                                // notification fields, to be fetched in full when it is opened.
                                answerExist = new FormResposta()
                                {
                                    formId = notifyModel.formId,
                                    answerId = notifyModel.answerId,
                                    userCode = codUser.ToLower(),
                                    description = notifyModel.description,
                                    localDescription = notifyModel.localDescription,
                                    dueDate = notifyModel.dueDate,
                                    isCloud = true,
                                    categoryObject = ((CategoriaFormEnum)notifyModel.categoryId).Description()
                                };
                            }

                            await formRespostaRepository.SaveAsync(answerExist);
                        }
                    }

                    AppShell.GetApp().RefreshTabBar();

                    if (goInspection)
                    {
                        // A notification for a user other than the logged-in one logs out instead
                        // of opening anything.
                        if (codUser.ToLower() != contexto.User.ToLower())
                        {
                            await GetApp().Logout();
                        }
                        else
                        {
                            // New inspections, and answered ones already held locally, open after
                            // a full sync; an answered one that was new here opens from its
                            // placeholder, which fetches its answers.
                            if (notifyModel.notificationType == (int)TipoNotificacaoAppEnum.NovaInspecao || (notifyModel.notificationType == (int)TipoNotificacaoAppEnum.InspecaoRespondida && !isNewAnswer))
                            {
                                await GoToInspectionBySync(notifyModel.formId, notifyModel.answerId);
                            }
                            else
                            {
                                if (notifyModel.notificationType == (int)TipoNotificacaoAppEnum.InspecaoRespondida & isNewAnswer && answerExist != null)
                                {
                                    await GoToInspectionByDetail(answerExist, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Syncs first so the notified answer is in local storage, then looks it up for the user as
        /// owner or group.
        /// </summary>
        public async Task GoToInspectionBySync(int formId, int answerId)
        {
            var user = GetContexto().User;
            await new SyncManager().Sincronizar(user, App.CodSistema, APP_ID_MINHAQUALIDADE);

            var formResposta = await new Repository.FormRespostaRepository().GetFirst(x => x.formId == formId && x.answerId == answerId && (x.userCode.ToLower() == user.ToLower() || x.userCodeGroup.ToLower() == user.ToLower()));

            // An answer no longer held here (the portal finished it) comes from the server.
            if (formResposta == null)
                formResposta = await new SyncManager().GetInspectionsDetailCloudByFilter(user, App.CodSistema, APP_ID_MINHAQUALIDADE, true, new FormResposta() { formId = formId, answerId = answerId, isCloud = true });

            // Read-only answers open straight at their questions; editable ones go to the header
            // detail page first.
            if (formResposta.isReadOnly)
            {
                await IniciarInspecao(formResposta);
            }
            else 
            {
                await Shell.Current.Navigation.PushAsync(new Views.HeaderDetailPage(formResposta, true), true);
            }
        }

        /// <summary>
        /// Cloud answers are fetched again, with their answers when isGetAnswer is true, before
        /// choosing between the questions and the header page as GoToInspectionBySync does.
        /// </summary>
        public async Task GoToInspectionByDetail(FormResposta formResposta, bool isGetAnswer)
        {
            var contexto = GetContexto();

            if (formResposta.isCloud)
            {
                formResposta = await new SyncManager().GetInspectionsDetailCloudByFilter(contexto.User, App.CodSistema, APP_ID_MINHAQUALIDADE, isGetAnswer, formResposta);
            }

            if (formResposta.isReadOnly)
            {
                await IniciarInspecao(formResposta);
            }
            else
            {
                await Shell.Current.Navigation.PushAsync(new Views.HeaderDetailPage(formResposta, true), true);
            }
        }
    }
}
