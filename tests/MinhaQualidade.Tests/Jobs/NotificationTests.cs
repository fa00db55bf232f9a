/*
 * Covers notices: pushes the app shows, the notice list with its unread badge, resending a failed
 * answer, start-up removal of old sync logs and opening an inspection from a notice. Push builds
 * the harness's push command: a JSON obj with the answer's form, id, notification type and
 * description, then the Nick it is for, its Room title and body. HomeTests uses Push too. Old logs
 * are tested through LogSincronismo rows of each TipoLogSincronismo.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace MinhaQualidade.Tests.Jobs
{
    public class NotificationTests
    {
        /// <summary>
        /// Braces are doubled so the JSON keeps literal braces. The description goes in without
        /// escaping, so a quote in it would break the JSON.
        /// </summary>
        internal static string Push(string nick, int type, int formId, int answerId, string description) =>
            $"push obj={{\"formId\":{formId},\"answerId\":{answerId},\"notificationType\":{type},\"description\":\"{description}\",\"localDescription\":\"OBR-001 - Residencial Aurora\",\"categoryId\":1,\"dueDate\":\"2026-12-30T00:00:00\"}} Nick={nick} Room=Aviso para {nick} body={description}";

        [Fact]
        public void ASendFailureIsListedWithTheBadgeMarkingItReadClearsTheBadgeAndItCanBeSentAgain()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                // Starts the cleaning inspection, confirms, and steps through three questions.
                app.Do("tap Limpeza do canteiro - Semana 10", "tap Iniciar inspeção", "tap Sim", "tap Próximo", "tap Próximo", "tap Próximo");
                var answers = server.Store["formanswers"];
                JsonNode row;
                // Taking answer 103 off the server, under the lock, makes sending the finished
                // answer fail.
                lock (server.Store)
                {
                    row = answers.Single(a => (int)a["answerId"] == 103);
                    answers.Remove(row);
                }
                // The minute's wait lets the app attempt the send and record the failure.
                app.Do("tap Finalizar", "tap OK", "wait 60");

                var screen = app.Do("tap icon_notification");
                Assert.Contains("Erro ao enviar", screen);
                Assert.Contains("1 notificações não lidas", screen);
                // The notification tab shows an unread count of one.
                Assert.Contains("[icon_notification* (1)]", screen);

                // A refresh reloads the items and drops the selection: the tab bar is back.
                Assert.Contains("[icon_notification* (1)]", app.Do("tap Selecione Limpeza do canteiro - Semana 10", "tap pull to refresh"));
                // Marking the notice read drops the count to zero and the tab loses its number.
                screen = app.Do("tap Selecione Limpeza do canteiro - Semana 10", "tap Marcar como lida");
                Assert.Contains("0 notificações não lidas", screen);
                Assert.Contains("[icon_notification*]", screen);

                lock (server.Store)
                    answers.Add(row);
                // The answer is back on the server, yet opening the notice reports it not found
                // until Reenviar sends it again.
                screen = app.Do("tap Limpeza do canteiro - Semana 10");
                Assert.Contains("Inspeção não encontrada.", screen);
                screen = app.Do("tap Reenviar");
                Assert.DoesNotContain("Erro ao enviar", screen);
                // The resend sets the server row to status 2.
                Assert.Equal(2, (int)row["statusId"]);
            }
        }

        [Fact]
        public void OnStartNoticesOlderThanAWeekStayAndAlertsGoAfterAMonth()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                var logs = new LogSincronismoRepository();
                // Writes four logs for the user dated 10 or 40 days back: a NoneType, an
                // AnswerType and two Alerts.
                foreach (var (type, days) in new[] { (TipoLogSincronismo.NoneType, 10), (TipoLogSincronismo.AnswerType, 10), (TipoLogSincronismo.Alert, 10), (TipoLogSincronismo.Alert, 40) })
                    Task.Run(() => logs.InsertAsync(new LogSincronismoModel { usuario = "joao", keyReference = "old", logType = type, dataLog = DateTime.Now.AddDays(-days) })).Wait();
                // Restart runs the start-up cleanup of old logs.
                app.Restart();
                var left = Task.Run(() => new LogSincronismoRepository().GetAllItems(l => l.keyReference == "old").ToListAsync()).Result;
                // The 10-day NoneType log and one Alert are removed; by the test's name, the
                // 40-day Alert is the one that goes.
                Assert.Equal(new[] { TipoLogSincronismo.AnswerType, TipoLogSincronismo.Alert }, left.Select(l => l.logType).OrderBy(t => t));
            }
        }

        [Fact]
        public void APushForANewInspectionIsLoggedAndPostedAndOpeningItAfterLoginShowsTheInspection()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                // After the restart nobody is logged in, so opening the notification passes
                // through the login page.
                app.Restart();
                lock (server.Store)
                    server.Store["formanswers"].Add(JsonNode.Parse("{\"formId\":1,\"answerId\":300,\"userCode\":\"joao\",\"userCodeGroup\":\"\",\"statusId\":0,\"description\":\"Inspeção do telhado\","
                        + "\"localDescription\":\"OBR-001 - Residencial Aurora\",\"categoryObject\":\"T-01 - Fundação\",\"dueDate\":\"2026-12-30T00:00:00\",\"reccreatedby\":\"admin\","
                        + $"\"reccreatedon\":\"{DateTime.Now:s}\",\"recmodifiedby\":\"admin\",\"recmodifiedon\":\"{DateTime.Now:s}\"}}", QualityApi.Store.Ci));

                // 'notification:' lines are what the harness shows for a posted notification,
                // titled by Room and body.
                var screen = app.Do(Push("joao", 1, 1, 300, "Inspeção do telhado"));
                Assert.Contains("notification: Aviso para joao - Inspeção do telhado", screen);

                // Tapping the notification and logging in opens the inspection's header, and the
                // notification is gone.
                screen = app.Do(new[] { "tap Aviso para joao" }.Concat(AppHarness.LogIn).ToArray());
                Assert.Contains("Detalhes da inspeção", screen);
                Assert.Contains("Inspeção do telhado", screen);
                Assert.DoesNotContain("notification:", screen);

                screen = app.Do("back", "tap icon_notification");
                // The notice list shows the push under Nova inspeção.
                Assert.Contains("Nova inspeção", screen);
                Assert.Contains("Inspeção do telhado", screen);

                // An answered one that the portal finished opens read-only from the server, each of
                // its images in a file of its own.
                lock (server.Store)
                {
                    // Copies the last item with image 2 as item 1007 for question 4 with image 1,
                    // keeping its other fields.
                    var item = server.Store["formanswersitem"].Last(i => (int)i["imageId"] == 2).DeepClone();
                    (item["questionId"], item["answerItemId"], item["imageId"]) = (4, 1007, 1);
                    server.Store["formanswersitem"].Add(item);
                }
                app.Do(Push("joao", 2, 3, 105, "Limpeza respondida"));
                screen = app.Do(new[] { "tap Aviso para joao" }.Concat(AppHarness.LogIn).ToArray());
                Assert.Contains("O local está limpo e organizado?", screen);
                // Reads the app's SQLite file directly; two distinct answerText values among
                // answer 105's image items show a file per image.
                using (var db = new SQLite.SQLiteConnection(System.IO.Path.Combine(app.DataFolder, "DataBase.db3")))
                    Assert.Equal(2, db.ExecuteScalar<int>("select count(distinct answerText) from FormRespostaItem where answerId = 105 and imageId > 0"));
            }
        }

        [Fact]
        public void OpeningOrStartingANewInspectionFromItsNoticeShowsWhyItFailed()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                app.Do(Push("joao", 1, 1, 300, "Inspeção do telhado"), "tap icon_notification");
                // Online, opening it syncs first; the server refuses.
                lock (server.Store)
                    server.Store.Bearer.Clear();
                // Online, opening the notice syncs first, and the cleared tokens make the server
                // refuse.
                Assert.Contains("== Atenção ==", app.Do("tap Inspeção do telhado"));
                // Offline, no sync is tried, so its header opens.
                Assert.Contains("Detalhes da inspeção", app.Do("tap OK", "network off", "tap Inspeção do telhado"));
                // Its details come from the server, which refuses them.
                lock (server.Store)
                    server.Store.Bearer.Clear();
                // Starting it needs the server, which refuses again.
                Assert.Contains("== Atenção ==", app.Do("tap Iniciar inspeção"));
                Assert.Contains("Detalhes da inspeção", app.Do("tap OK"));
            }
        }

        [Fact]
        public void APushIsShownOnlyToItsUserAndOpeningAnotherUsersLogsOut()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                // Logged in: the user's own pushes only (any case), and only with obj and Nick.
                app.Do(AppHarness.LogIn);
                Assert.DoesNotContain("notification:", app.Do(Push("maria", 3, 0, 0, "Para maria")));
                Assert.DoesNotContain("notification:", app.Do("push Nick=joao Room=Sem objeto body=Nada"));
                Assert.Contains("notification: Aviso para JOAO", app.Do(Push("JOAO", 3, 0, 0, "Para joao")));
                // Clears the recorded notifications so later checks see only new ones.
                HeadlessPlatform.Notifications.Clear();
                app.Restart();

                // Nobody logged in: the last login stands in; opening it as another user logs out.
                app.Do("type Usuário maria", "type Senha 4321", "tap Entrar");
                app.Restart();
                // The last login is the second user, so a push for the first user is not shown.
                Assert.DoesNotContain("notification:", app.Do(Push("joao", 3, 0, 0, "Para joao")));
                Assert.Contains("notification: Aviso para maria", app.Do(Push("maria", 1, 1, 201, "Para maria")));
                // Opening the second user's notice but logging in as the first user logs out to
                // the login page, not home.
                var screen = app.Do(new[] { "tap Aviso para maria" }.Concat(AppHarness.LogIn).ToArray());
                Assert.Contains("[Entrar]", screen);
                Assert.DoesNotContain("Olá, joao", screen);
            }
        }
    }
}
