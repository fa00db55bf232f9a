/*
 * Tests the quality module's rules with no pages: how the contexto moves between questions, when
 * an answer item counts as answered, and the query strings SyncServiceAPI sends. Each API call is
 * made against a local HttpListener that Query answers with an empty listing while capturing the
 * requested path and query. QualityApiQueriesCarryTheSyncFilters first gives the test its own data
 * folder and saves a config pointing the client at that listener.
 */
using CyroTro;
using CyroTro.Models;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Services;
using CyroTro.Qualidade.Services.ServiceClass;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace MinhaQualidade.Tests.Qualidade
{
    public class QualidadeRulesTests
    {
        /// <summary>
        /// Returns no page, so the contexto can be driven without building question pages.
        /// </summary>
        class Contexto : RMSQContexto
        {
            public override Task<ContentPage> GetPageQuestaoAsync() => Task.FromResult<ContentPage>(null);
        }

        static FormQuestao Questao(int id, int typeId = 1, bool mandatory = false) =>
            new FormQuestao { formId = 1, questionId = id, typeId = typeId, mandatory = mandatory };

        static FormRespostaItem Item(FormResposta resposta, FormQuestao questao) =>
            new FormRespostaItem { formId = 1, answerId = resposta.answerId, questionId = questao.questionId, formResposta = resposta, formQuestao = questao };

        [Fact]
        public void ContextoMovesBetweenQuestionsAndPicksTheCurrentQuestionsAnswerItem()
        {
            var questoes = new List<FormQuestao> { Questao(10), Questao(20), Questao(30) };
            var resposta = new FormResposta { formId = 1, answerId = 5, listQuestoesRespostas = new List<FormRespostaItem>() };
            // The answer list is in another order than the questions: items are matched by questionId.
            foreach (var q in new[] { questoes[2], questoes[0], questoes[1] })
                resposta.listQuestoesRespostas.Add(Item(resposta, q));
            // The answer items were added as 30, 10, 20, so index 1 (question 20) picks the third
            // item in the list.
            var contexto = new Contexto { ListFormQuestoes = questoes, RespostaAtual = resposta };

            contexto.indiceQuestaoAtual = 1;
            Assert.Equal(20, contexto.GetQuestaoAtual().questionId);
            Assert.Equal(20, contexto.RespostaItem.questionId);
            // Assert.Same shows both routes return the same instance.
            Assert.Same(contexto.RespostaItem, contexto.GetRespostaItemAsync());
            Assert.False(contexto.IsUltimaQuestao());

            contexto.indiceQuestaoAtual = 2;
            Assert.Equal(30, contexto.RespostaItem.questionId);
            // The last index is the count minus one, here 2.
            Assert.True(contexto.IsUltimaQuestao());
            Assert.Equal(3, contexto.GetTotalQuestoes());

            // Past either end there is no current question and the answer item is kept.
            contexto.indiceQuestaoAtual = 3;
            Assert.Null(contexto.GetQuestaoAtual());
            Assert.Null(contexto.GetRespostaItemAsync());
            Assert.Equal(30, contexto.RespostaItem.questionId);
            contexto.indiceQuestaoAtual = -1;
            Assert.Null(contexto.GetQuestaoAtual());
        }

        [Fact]
        public void AnswerItemIsAnsweredByAValueAndMandatoryEvidenceAndObservation()
        {
            var resposta = new FormResposta { formId = 1, answerId = 5, listQuestoesRespostas = new List<FormRespostaItem>() };
            var questao = Questao(10, mandatory: true);
            var item = Item(resposta, questao);
            resposta.listQuestoesRespostas.Add(item);
            resposta.listQuestoesRespostas.Add(Item(resposta, Questao(20)));

            Assert.False(item.IsRespondido());
            Assert.False(item.CanItemFinish());
            Assert.True(resposta.listQuestoesRespostas[1].CanItemFinish()); // optional questions never block finishing

            item.answerInteger = 0; // "Não" is an answer
            Assert.True(item.IsRespondido());
            Assert.True(item.CanItemFinish());
            // One of the two items answered gives 1 / 2 = 0.5.
            Assert.Equal(0.5, resposta.percentualConcluido); // answering recomputes the form's progress

            // Once an image becomes mandatory, the item needs an attachment as well as its value.
            questao.evidenceImage = questao.evidenceImageMandatory = true;
            Assert.False(item.IsRespondido());
            item.listAnexos.Add(new AttachFileModel { filePath = "foto.png" });
            Assert.True(item.IsRespondido());

            questao.observation = questao.observationMandatory = true;
            Assert.False(item.IsRespondido());
            item.observation = "Vazamento no registro";
            Assert.True(item.IsRespondido());

            // The signature question counts its image only, whatever the evidence/observation rules say.
            var assinatura = Item(resposta, new FormQuestao { questionId = 30, typeId = 9, mandatory = true, evidenceImage = true, evidenceImageMandatory = true });
            Assert.False(assinatura.IsRespondido());
            assinatura.HasImageSign = true;
            Assert.True(assinatura.IsRespondido());

            // A read-only (finished) inspection counts every item as answered; an item without its inspection never.
            Assert.True(Item(new FormResposta { isReadOnly = true }, Questao(40, mandatory: true)).IsRespondido());
            // This item has no formResposta, so it is not answered even with a text answer.
            Assert.False(new FormRespostaItem { formQuestao = questao, answerText = "x" }.IsRespondido());
        }

        [Fact]
        public async Task QualityApiQueriesCarryTheSyncFilters()
        {
            // A fresh data folder keeps the saved config away from other tests.
            TestData.NewDataFolder();
            var listener = FreeListener(out var url);
            SOLRITRAApplication.SaveConfig(new ConfigLib { UrlServidor = url });
            try
            {
                // The answers changed since the last sync (offset -03:00), except the finished ones.
                var answers = Query(listener, SyncServiceAPI.GetFormAnswers(new FormParamsApiClass
                {
                    UserCodeSync = "joao", SystemCode = "MQ", AppId = 5, Description = string.Empty,
                    InitialDate = new DateTime(2024, 5, 18, 10, 30, 0), Offset = TimeSpan.FromHours(-3),
                    Status = FormRespostaStatusEnum.Finalizado, IgnoreStatus = true,
                }));
                // The initial date is written with its time and the given -03:00 offset;
                // IgnoreStatus with Finalizado becomes "statusId ne 2", and an empty description
                // adds no contains clause.
                Assert.Equal("/api/construction-projects/v1/formanswers?userCodeSync=joao&systemCode=MQ&appId=5&page=1&pageSize=99999" +
                    "&$filter=recModifiedOn ge 2024-05-18T10:30:00.0000000-03:00 and statusId ne 2", await answers);

                // A search by description and a date range of whole days.
                answers = Query(listener, SyncServiceAPI.GetFormAnswers(new FormParamsApiClass
                {
                    UserCodeSync = "joao", Description = "O'Brien", FieldFindDate = "dueDate", Offset = TimeSpan.Zero,
                    InitialDate = new DateTime(2024, 5, 18, 10, 30, 0), FinalDate = new DateTime(2024, 5, 20, 8, 0, 0),
                    Status = FormRespostaStatusEnum.EmAndamento,
                }));
                // The quote in the description is doubled as OData string literals need. The dates
                // are widened to whole days: the start time drops to midnight and the end moves to
                // 23:59:59. EmAndamento becomes "statusId eq 1", and the unset system and app
                // codes are left out.
                Assert.Equal("/api/construction-projects/v1/formanswers?userCodeSync=joao&page=1&pageSize=99999&$filter=contains(description,'O''Brien')" +
                    " and dueDate ge 2024-05-18T00:00:00.0000000+00:00 and dueDate le 2024-05-20T23:59:59.0000000+00:00 and statusId eq 1", await answers);

                // The forms of the synced answers (each id once), only those open for inspection.
                var forms = Query(listener, SyncServiceAPI.GetForms(new FormParamsApiClass { UserCodeSync = "joao", SystemCode = "MQ", AppId = 5 }, new List<int> { 3, 4, 3 }));
                // The list 3, 4, 3 yields "in (3,4)", so the repeated id is sent once.
                Assert.Equal("/api/construction-projects/v1/forms?statusFormId=1&userCodeSync=joao&systemCode=MQ&appId=5&$filter=formId in (3,4)", await forms);

                var items = Query(listener, SyncServiceAPI.GetFormQuestionItems("joao", "MQ", 5, null, null, new List<int> { 7 }));
                Assert.Equal("/api/construction-projects/v1/formquestionitems?userCodeSync=joao&systemCode=MQ&appId=5&page=1&pageSize=99999&$filter=formId in (7)", await items);
            }
            finally
            {
                // Stopping in finally frees the port even when an assertion fails.
                listener.Stop();
            }
        }

        static HttpListener FreeListener(out string url)
        {
            // Port 0 lets the system choose a free port, which is read back and released so
            // HttpListener can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url = "http://127.0.0.1:" + port;
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            return listener;
        }

        // Answers the client's one request with an empty listing and gives the path and query it asked for.
        static async Task<string> Query<T>(HttpListener listener, Task<SOLRITRAApiListagem<T>> call)
        {
            // The call was started before this, so its single request is already on its way.
            var context = await listener.GetContextAsync();
            var body = Encoding.UTF8.GetBytes("{\"hasNext\":false,\"items\":[]}");
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            // Awaiting the call after responding checks that the client parsed the empty listing.
            Assert.Empty((await call).items);
            // Unescaping lets the assertions compare readable text, and TrimEnd drops trailing
            // whitespace.
            return Uri.UnescapeDataString(context.Request.RawUrl).TrimEnd();
        }
    }
}
