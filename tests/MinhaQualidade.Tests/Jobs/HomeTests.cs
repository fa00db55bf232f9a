/*
 * Checks the home screen by driving the app through AppHarness against an in-process ApiServer,
 * whose Store holds JSON rows per resource. It covers which answers are listed, which card the
 * carousel shows, and how server changes reach the screen through the timer, pull-to-refresh or a
 * push. It also covers where the header and toolbar taps lead. Tests change server rows through
 * Answer and Touch, then read the rendered screen, split by Lines, or read the local SQLite tables
 * through Stored. Edits made while the harness is running are taken under a lock on server.Store;
 * edits made before it starts are not.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Repository;
using MinhaQualidade.Repository;
using Xamarin.Forms;
using Xunit;
using static MinhaQualidade.Tests.AppHarness;

namespace MinhaQualidade.Tests.Jobs
{
    public class HomeTests
    {
        // A row of the server's formanswers, changed as another device or the web would: stamped now.
        static JsonObject Answer(ApiServer server, int answerId) =>
            server.Store["formanswers"].First(r => (int)r["answerId"] == answerId).AsObject();

        // Off the app's main thread, whose queue is not pumped while the test waits.
        static FormResposta Stored(int answerId) => Task.Run(() => new FormRespostaRepository().GetFirst(r => r.answerId == answerId)).Result;

        /// <summary>
        /// Gives each named field the current local time, with seven fractional digits and no
        /// offset. Tests stamp recmodifiedon, and reccreatedon for a new row, this way before
        /// expecting the app's next sync to take the row. With no fields the row is unchanged.
        /// </summary>
        static void Touch(JsonObject row, params string[] fields)
        {
            foreach (var f in fields)
                row[f] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffffff");
        }

        [Fact]
        public void HomeAfterLoginListsTheUsersOpenAnswersWithTheOneInProgressOnTheCarousel()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                // Lines splits the rendered screen into lines, so Contains matches whole lines
                // with their indentation kept.
                var screen = Lines(app.Do(LogIn));
                Assert.Contains("Olá, joao", screen);
                // A carousel card's button line is indented two spaces; the in-progress answer's
                // card offers Continuar.
                Assert.Contains("  [Continuar inspeção]", screen);
                // Own and group answers that are not finished; the finished one and another user's are left out.
                foreach (var d in new[] { "Inspeção de segurança - Bloco A", "Inspeção de segurança - Bloco B", "Medição de janeiro - Contrato C-100", "Limpeza do canteiro - Semana 10", "Inspeção de segurança - Área comum" })
                    Assert.Contains("• " + d, screen);
                // Whole-line matching is why this check does not hit the listed 'Semana 10' entry.
                Assert.DoesNotContain("• Limpeza do canteiro - Semana 1", screen);
                // Checks for the text anywhere in each line, not whole lines, so no trace of the
                // other user's answer may appear.
                Assert.DoesNotContain(screen, l => l.Contains("Torre Sul"));
            }
        }

        [Fact]
        public void SyncStoresTheFormsOfMoreThanOneHundredTwentyOneAnswers()
        {
            using (var server = new ApiServer())
            {
                // Adds 130 forms, ids 1000 to 1129, each with an answer cloned from answer 101
                // that points at it. The login sync must then fetch forms for more than 121
                // answers.
                for (var id = 1000; id < 1130; id++)
                {
                    var form = server.Store["forms"].First().DeepClone().AsObject();
                    form["formId"] = id;
                    server.Store["forms"].Add(form);
                    var row = Answer(server, 101).DeepClone().AsObject();
                    (row["answerId"], row["formId"]) = (id, id);
                    server.Store["formanswers"].Add(row);
                }
                using (var app = new AppHarness(server))
                {
                    app.Do(LogIn);
                    // Counts only form ids from 1000 up, the range added here. Task.Run keeps the
                    // SQLite wait off the app's main thread, as in Stored.
                    Assert.Equal(130, Task.Run(() => new FormRepository().GetAllItems(f => f.formId >= 1000).CountAsync()).Result);
                }
            }
        }

        [Fact]
        public void HomeShowsTheFirstNotStartedCardWhenNoneIsInProgressOneFinishedOnThePortalLeavesAndNoneShowsNoInspectionsText()
        {
            using (var server = new ApiServer())
            {
                // Status 0 on answer 104 leaves no answer in progress, so the carousel falls back
                // to the first not-started card.
                Answer(server, 104)["statusId"] = 0;
                using (var app = new AppHarness(server))
                {
                    var screen = app.Do(LogIn);
                    Assert.Contains("[Iniciar inspeção]", screen);
                    Assert.DoesNotContain("[Continuar inspeção]", screen);
                    // Index 4 of the screen lines is the carousel card's title.
                    Assert.Equal("  Inspeção de segurança - Bloco A", Lines(screen)[4]);

                    // Finished on the portal: the server's push of type 2 takes it off the list and
                    // the carousel, which shows the next not-started one.
                    Answer(server, 101)["statusId"] = 2;
                    // The server row is set to status 2 before the push arrives, so the app reads
                    // the finished status when it acts on the push.
                    screen = app.Do(NotificationTests.Push("joao", 2, 1, 101, "Bloco A finalizada"));
                    Assert.DoesNotContain("• Inspeção de segurança - Bloco A", screen);
                    Assert.Equal("  Medição de janeiro - Contrato C-100", Lines(screen)[4]);
                    // Started from the card, it comes back as in progress.
                    Assert.Contains("[Continuar inspeção]", app.Do("tap Iniciar inspeção", "back"));
                }
                // ToList copies the matches first, so the store's array is not changed while it is
                // being enumerated.
                foreach (var row in server.Store["formanswers"].Where(r => (string)r["userCode"] == "joao" || (string)r["userCodeGroup"] == "joao").ToList())
                    server.Store["formanswers"].Remove(row);
                // A new harness over the same server logs in with none of the user's own or group
                // answers left.
                using (var app = new AppHarness(server))
                    Assert.Contains("Você não tem inspeções no momento.", app.Do(LogIn));
            }
        }

        [Fact]
        public void AServerChangeShowsOnHomeAfterTheTimerOrPullToRefreshAndNotWhileOffline()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(LogIn);
                lock (server.Store)
                {
                    // Answer 900 is a copy of answer 102 with a new title. It is stamped as
                    // created and modified now, so the next sync adds it.
                    var added = Answer(server, 102).DeepClone().AsObject();
                    added["answerId"] = 900;
                    added["description"] = "Vistoria da fachada";
                    Touch(added, "reccreatedon", "recmodifiedon");
                    server.Store["formanswers"].Add(added);
                    // Answer 101 becomes status 1, in progress, with a fresh modified stamp.
                    Answer(server, 101)["statusId"] = 1;
                    Touch(Answer(server, 101), "recmodifiedon");
                }
                // Sixty-one seconds covers one run of the home timer's sync.
                var screen = Lines(app.Do("wait 61"));
                Assert.Contains("• Vistoria da fachada", screen);
                // Bloco A is now in progress: a second carousel card with its progress.
                Assert.Equal(2, screen.Count(l => l == "  [Continuar inspeção]"));
                Assert.Contains("  Inspeção de segurança - Bloco A", screen);

                lock (server.Store)
                {
                    Answer(server, 900)["description"] = "Vistoria da cobertura";
                    Touch(Answer(server, 900), "recmodifiedon");
                }
                // Offline the timer's sync skips quietly; pull-to-refresh once online stores the change.
                Assert.StartsWith("==  ==", app.Do("network off", "wait 61"));
                // The stored row still has the old title, so nothing was synced while offline.
                Assert.Equal("Vistoria da fachada", Stored(900).description);
                app.Do("network on");
                // Pull-to-refresh is triggered by calling BeginRefresh on the first ListView in
                // the page tree; 'wait 1' gives it time to run.
                Descendants(app.Page).OfType<ListView>().First().BeginRefresh();
                app.Do("wait 1");
                Assert.Equal("Vistoria da cobertura", Stored(900).description);

                var logs = Task.Run(() => new LogSincronismoRepository().GetAllItems().ToListAsync()).Result;
                // Every sync log written in this test, four at least, must be a success of
                // NoneType; the skipped offline sync logged no failure.
                Assert.True(logs.Count >= 4);
                Assert.All(logs, l => Assert.Equal((StatusLogSincronismo.Sucesso, TipoLogSincronismo.NoneType), (l.status, l.logType)));
            }
        }

        /// <summary>
        /// Walks the element tree depth-first, yielding the element itself and then the descendants
        /// of each logical child reached through IElementController.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<Element> Descendants(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Descendants));

        [Fact]
        public void TheHeaderStartsANotStartedInspectionAtQuestionOneAndContinuesOneInProgress()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(LogIn);
                var screen = Lines(app.Do("tap Inspeção de segurança - Bloco A"));
                // Skips the first line and drops image lines, then compares the next ten lines
                // with the header in order. These are title, status, due date, question count,
                // place and creator, ending with the start button.
                Assert.Equal(new[] { "Detalhes da inspeção", "Inspeção de segurança - Bloco A", "Não iniciado", "30 Jun, 00:00", "10 PERGUNTAS", "Empreendimento", "OBR-001 - Residencial Aurora", "Criador", "João Silva", "[Iniciar inspeção]" }, screen.Skip(1).Where(l => !l.StartsWith("(image")).Take(10));
                Assert.Contains("Checklist 1 de 10", app.Do("tap Iniciar inspeção"));
                // Starting from the header stores the answer locally as in progress.
                Assert.Equal((int)FormRespostaStatusEnum.EmAndamento, Stored(101).statusId);

                app.Do("back");
                // Bloco B is already in progress, so its header offers Continuar, which also opens
                // question one.
                Assert.Contains("[Continuar inspeção]", app.Do("tap Inspeção de segurança - Bloco B"));
                Assert.Contains("Checklist 1 de 10", app.Do("tap Continuar inspeção"));
            }
        }

        [Fact]
        public void TheToolbarItemOpensTheMenuAndBackOnHomeClosesTheApp()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(LogIn);
                // The toolbar item's text is 'Example Item'; the menu it opens holds the logout
                // entry.
                Assert.Contains("Desconectar", app.Do("tap Example Item"));
                // Back from the menu returns home, and the next back closes the app.
                app.Do("back");
                Assert.Contains("(app closed)", app.Do("back"));
            }
        }
    }
}
