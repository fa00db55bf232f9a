using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using MinhaQualidade.Repository;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace MinhaQualidade.Tests.Jobs
{
    public class FinishTests
    {
        // Off the app's main thread, whose queue is not pumped while the test waits.
        static T Read<T>(System.Func<System.Threading.Tasks.Task<T>> query) => System.Threading.Tasks.Task.Run(query).Result;

        /// <summary>
        /// Gives the local row of one question's answer within one answer, read through the app's
        /// repository.
        /// </summary>
        static FormRespostaItem Item(int answerId, int questionId) =>
            Read(() => new FormRespostaItemRepository().GetFirst(p => p.answerId == answerId && p.questionId == questionId));

        /// <summary>
        /// Gives the local answer row. After a successful send, or a removal as answered elsewhere,
        /// the tests expect null here.
        /// </summary>
        static FormResposta Answer(int answerId) => Read(() => new FormRespostaRepository().GetFirst(p => p.answerId == answerId));

        /// <summary>
        /// Every log read in these tests is for key reference "3|103", the one the cleaning
        /// inspection's answer 103 is logged under, filtered by status.
        /// </summary>
        static LogSincronismoModel Log(StatusLogSincronismo status) =>
            Read(() => new LogSincronismoRepository().GetFirst(l => l.keyReference == "3|103" && l.status == status));

        /// <summary>
        /// Gives the server-side rows of one table that belong to one answer. They are taken into
        /// an array under the store lock, so the caller gets a snapshot.
        /// </summary>
        static JsonNode[] Rows(ApiServer server, string table, int answerId)
        {
            lock (server.Store)
                return server.Store[table].Where(r => (int)r["answerId"] == answerId).ToArray();
        }

        [Fact]
        public void AnAnswerGivenInTheListIsSavedAsItIsGivenAndTheSwitchHidesAnsweredQuestions()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                var screen = app.Do("tap Medição de janeiro - Contrato C-100", "tap Iniciar inspeção", "tap icon_qr_code_white", "scan CONTRATO-C100-2026", "wait 3",
                                    "tap Não normal", "date datePicker 2026-03-10", "type Digite o valor aqui... 12,5");
                Assert.Contains("Entry (Código aqui): CONTRATO-C100-2026", screen);
                Assert.Contains("[FINALIZAR INSPEÇÃO] (disabled)", screen);
                // Each answer is saved the moment it is given. Não is stored as 0 on question 1,
                // the date on question 2, the typed "12,5" as 12.5 on question 3, and the scanned
                // code as text on question 7.
                Assert.Equal(0, Item(102, 1).answerInteger);
                Assert.Equal(new System.DateTime(2026, 3, 10), Item(102, 2).answerDate);
                Assert.Equal(12.5m, Item(102, 3).answerDecimal);
                Assert.Equal("CONTRATO-C100-2026", Item(102, 7).answerText);
                // The scan goes to the question that asked for it, not to the context's current one.
                Assert.Null(Item(102, 1).answerText);

                // With the switch on, the questions answered above disappear while the unanswered
                // "Resultado da medição" stays.
                screen = app.Do("tap switchOnlyNotOK");
                Assert.DoesNotContain("O serviço foi executado conforme o projeto?", screen);
                Assert.DoesNotContain("Leia o QR code da etiqueta do contrato", screen);
                Assert.Contains("Resultado da medição", screen);
                // Answered while the switch is on, it hides too and the earlier hidden ones keep their places.
                Assert.DoesNotContain("Documentos conferidos", app.Do("tap Nota fiscal"));
                // Turning the switch off brings every hidden question back, including the one
                // answered while it was on.
                screen = app.Do("tap switchOnlyNotOK");
                Assert.Contains("Documentos conferidos", screen);
                Assert.Contains("Quantidade medida (m²)", screen);
                Assert.Contains("O serviço foi executado conforme o projeto?", screen);
                Assert.Contains("Leia o QR code da etiqueta do contrato", screen);
            }
        }

        // Answers the cleaning checklist question by question and finishes it on the finish page.
        static string FinishCleaning(AppHarness app) =>
            app.Do("tap Limpeza do canteiro - Semana 10", "tap Iniciar inspeção", "tap Sim", "tap Próximo", "type Digite aqui o texto Tudo limpo",
                   "tap Próximo", "tap Próximo", "tap Finalizar");

        [Fact]
        public void FinishingMarksTheAnswerFinishedAndRemovesItFromHome()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                // With the network off the finished answer cannot be sent, so it stays local for
                // the checks below.
                app.Do("network off");
                Assert.Contains("Inspeção finalizada com sucesso.", FinishCleaning(app));
                var screen = app.Do("tap OK");
                Assert.Contains("Olá, joao", screen);
                Assert.DoesNotContain("Limpeza do canteiro - Semana 10", screen);
                var answer = Answer(103);
                // Finishing sets statusId to 2, gives the answer a date, makes it read-only and
                // flags it as finished but not synced.
                Assert.Equal(2, answer.statusId);
                Assert.NotNull(answer.answerDate);
                Assert.True(answer.isReadOnly);
                Assert.True(answer.isFinishNotSync);
            }
        }

        [Fact]
        public void FinishingWithAMandatoryQuestionUnansweredNamesItByThePagesNumber()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                app.Do("tap Limpeza do canteiro - Semana 10", "tap Iniciar inspeção", "tap Sim", "tap Próximo", "tap Próximo", "tap Próximo");
                // Question 1 ("Checklist 1 de 3") has lost its answer by the time the user finishes.
                var answer = MinhaQualidade.App.GetContexto().RespostaAtual;
                // Clearing the answer and lowering the percentage directly in the live context
                // stands for the lost answer, without going through the UI.
                answer.listQuestoesRespostas.Single(i => i.questionId == 1).answerInteger = null;
                answer.percentualConcluido = 0.5;
                // The message names the unanswered question by its page number, 1, and OK returns
                // to the finish page with Finalizar still offered.
                Assert.Contains("Verifique a pergunta 1.", app.Do("tap Finalizar"));
                Assert.Contains("[Finalizar]", app.Do("tap OK"));
            }
        }

        [Fact]
        public void ASyncSendsAFinishedAnswerAndTheServerHoldsItsItemsAndFiles()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                // The photo is a copy of a file already in the server's store, so the uploaded
                // file can later be compared byte for byte.
                var photo = Path.Combine(Path.GetTempPath(), "mq-tests", System.Guid.NewGuid().ToString("N") + ".png");
                lock (server.Store)
                    File.WriteAllBytes(photo, server.Store.Files.Values.First());
                app.Do(AppHarness.LogIn);
                // The photo is attached while question 1 is current, which is why the attachment
                // later belongs to item 1.
                app.Do("tap Medição de janeiro - Contrato C-100", "tap Iniciar inspeção", "tap icon_attach_blue", "tap Anexar", "tap icon_picture_blue", "file " + photo, "tap OK",
                       "tap Sim normal", "date datePicker 2026-03-10", "type Digite o valor aqui... 12,5", "tap Aprovada com ressalvas",
                       "tap switchOnlyNotOK", "tap icon_message_blue", "tap Adicionar observação", "type editorObs Com ressalvas", "tap OK",
                       "tap Assinar", "sign", "tap Continuar");
                Assert.Contains("Inspeção finalizada com sucesso.", app.Do("tap FINALIZAR INSPEÇÃO"));
                // "wait 61" gives the sync its turn, and after it the server must hold the
                // finished answer.
                app.Do("tap OK", "wait 61");

                Assert.Equal(2, (int)Rows(server, "formanswers", 102).Single()["statusId"]);
                var items = Rows(server, "formanswersitem", 102);
                // All ten items of answer 102 reached the server.
                Assert.Equal(10, items.Length);
                var item = items.ToDictionary(i => (int)i["questionId"]);
                Assert.Equal(1, (int)item[1]["answerInteger"]);
                Assert.Equal(12.5m, (decimal)item[3]["answerDecimal"]);
                Assert.Equal("Com ressalvas", (string)item[5]["observation"]);
                lock (server.Store)
                {
                    // The image id on item 9 names a stored file that begins with the PNG
                    // signature.
                    Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, server.Store.Files[(int)item[9]["imageId"]].Take(4));
                    var attachment = Rows(server, "formanswersitemattachmentnodata", 102).Single();
                    Assert.Equal((int)item[1]["answerItemId"], (int)attachment["answerItemId"]);
                    // The attachment's file on the server is byte-identical to the photo picked.
                    Assert.Equal(File.ReadAllBytes(photo), server.Store.Files[(int)attachment["fileId"]]);
                }
                // Once sent, the answer is gone from the local database.
                Assert.Null(Answer(102));
            }
        }

        [Fact]
        public void AnUploadTheServerRefusesFailsTheSendWithItsStatus()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                var photo = Path.Combine(app.DataFolder, "..", System.Guid.NewGuid() + ".jpg");
                // A large file of zero bytes is attached so that sending the answer includes an
                // upload.
                File.WriteAllBytes(photo, new byte[5_000_000]);
                app.Do(AppHarness.LogIn);
                app.Do("network off", "tap Limpeza do canteiro - Semana 10", "tap Iniciar inspeção", "tap Anexar", "tap icon_picture_blue", "file " + photo,
                       "tap Sim", "tap Próximo", "tap Próximo", "tap Próximo", "tap Finalizar", "tap OK");

                // The file server no longer takes joao's password: the upload does not begin.
                lock (server.Store)
                    server.Store.Account("userName", "joao")["password"] = "9999";
                // The changed server password makes the upload's authentication fail, and the log
                // keeps the HTTP status text.
                app.Do("network on", "wait 61");
                Assert.Contains("401 (Unauthorized)", Log(StatusLogSincronismo.ErroEnviar).mensagemErro);

                // The server loses each upload while its chunks arrive.
                lock (server.Store)
                    server.Store.Account("userName", "joao")["password"] = "1234";
                // The loser task empties Store.Uploads about every millisecond until the sync is
                // over. Each upload's chunks therefore arrive for an upload the server no longer
                // knows.
                var sent = false;
                var loser = System.Threading.Tasks.Task.Run(() =>
                {
                    for (; !sent; System.Threading.Thread.Sleep(1))
                        lock (server.Store)
                            server.Store.Uploads.Clear();
                });
                app.Do("wait 61");
                // Setting sent ends the loop, and Wait makes sure it has ended before the log is
                // read.
                sent = true;
                loser.Wait();
                Assert.Contains("404 (Not Found)", Log(StatusLogSincronismo.ErroEnviar).mensagemErro);
                // The 404 is the entry's second try, the first being the 401 failure above.
                Assert.Equal(2, Log(StatusLogSincronismo.ErroEnviar).tryCount);
            }
        }

        [Fact]
        public void AFailedSendIsLoggedAndRetriedAndOneFinishedElsewhereIsRemovedAsAnsweredThere()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                app.Do("network off");
                FinishCleaning(app);
                app.Do("tap OK");
                JsonNode onServer;
                lock (server.Store)
                {
                    onServer = Rows(server, "formanswers", 103).Single();
                    // The server copy of answer 103 is kept in onServer and taken out of the
                    // table, so the coming send finds no such answer.
                    server.Store["formanswers"].Remove(onServer);
                }

                // Not found on the server: logged with its try count, kept, and tried again on the next sync.
                app.Do("network on", "wait 61");
                // Across two syncs the try count goes from 1 to 2, and the answer is kept locally
                // and flagged for resending.
                Assert.Equal(1, Log(StatusLogSincronismo.ErroEnviar).tryCount);
                app.Do("wait 61");
                Assert.Equal(2, Log(StatusLogSincronismo.ErroEnviar).tryCount);
                Assert.True(Answer(103).isResend);

                // Finished on the server meanwhile (SO006): removed here and logged as answered elsewhere.
                lock (server.Store)
                {
                    // Putting the answer back with statusId 2 makes it finished on the server.
                    onServer["statusId"] = 2;
                    server.Store["formanswers"].Add(onServer);
                }
                app.Do("wait 61");
                // The next sync deletes the local answer, logs it as answered elsewhere, and sends
                // none of its items.
                Assert.Null(Answer(103));
                var answered = Log(StatusLogSincronismo.InspecaoRespondida);
                Assert.Equal("Esta inspeção já foi finalizada.", answered.mensagemErro);
                Assert.Empty(Rows(server, "formanswersitem", 103));
            }
        }
    }
}
