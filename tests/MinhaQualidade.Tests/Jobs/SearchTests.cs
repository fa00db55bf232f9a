/*
 * Tests the search screen against both local and server-only answers. AddOnServer copies an
 * existing answer row into the fake server's store under a new id, with fresh timestamps, so it
 * exists only on the server when added after login. TapBlankStatus fires the tap on the status
 * list's textless first row directly. The tests search the screen text split by Lines, where found
 * answers are the rows that start with a bullet.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using MinhaQualidade.ViewModels;
using Xamarin.Forms;
using Xunit;
using static MinhaQualidade.Tests.AppHarness;

namespace MinhaQualidade.Tests.Jobs
{
    public class SearchTests
    {
        // An answer for joao made on the server now (after the app's last sync): only the server has it.
        static void AddOnServer(ApiServer server, int answerId, string description, string dueDate)
        {
            // The store is changed only under its lock, here and in the tests.
            lock (server.Store)
            {
                // Cloning answer 101 gives the new row every field a real answer has; First throws
                // if the seed lacks 101.
                var row = server.Store["formanswers"].First(r => (int)r["answerId"] == 101).DeepClone().AsObject();
                row["answerId"] = answerId;
                row["description"] = description;
                row["dueDate"] = dueDate;
                // Both timestamps are set to now, so the row counts as changed after the app's
                // last sync.
                foreach (var f in new[] { "reccreatedon", "recmodifiedon" })
                    row[f] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffffff");
                server.Store["formanswers"].Add(row);
            }
        }

        // The status list's first row is blank: it takes the chosen status off.
        static void TapBlankStatus(AppHarness app)
        {
            // The status list is found by its ItemsSource type, because its blank row has no text
            // the harness could tap.
            var list = HomeTests.Descendants(app.Page).OfType<ListView>().First(l => l.ItemsSource is System.Collections.Generic.IEnumerable<Status>);
            // Walks from the first templated cell to the view whose gesture recognizers handle the
            // tap.
            var row = (View)((ContentView)((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[0]).View).Content;
            row.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(row);
        }

        [Fact]
        public void SearchByInspectionDateAndStatusFindsTheLocalAndTheServerAnswersAndOpensOne()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(LogIn);
                AddOnServer(server, 900, "Vistoria da fachada", "2026-08-01T00:00:00");
                AddOnServer(server, 901, "Vistoria do telhado", "2026-08-02T00:00:00");
                // The last row is 901; giving it status 1 keeps it out of the Não iniciado search
                // below, where only 900 is found.
                lock (server.Store)
                    server.Store["formanswers"].Last()["statusId"] = 1;
                // The arrow both opens and closes the status list.
                app.Do("tap icon_search", "tap Agendamento", "date Data inicial 2026-07-01", "date Data final 2026-09-30",
                    "tap icon_arrow_down.png", "tap Não iniciado", "tap icon_arrow_down.png");
                // The blank status leaves the one chosen before as it was.
                TapBlankStatus(app);
                // Não iniciado is chosen again after the blank row, then the search runs and waits
                // for the server's results.
                var screen = Lines(app.Do("tap icon_arrow_down.png", "tap Não iniciado", "tap Buscar", "wait 2"));
                var found = screen.Where(l => l.StartsWith("• ")).ToArray();
                // The server's one carries the cloud mark.
                Assert.Equal(new[] { "• Medição de janeiro - Contrato C-100", "• Limpeza do canteiro - Semana 10", "• (image icon_cloud)" }.OrderBy(d => d), found.OrderBy(d => d));
                // A server answer's description follows its cloud mark on the next, indented line.
                Assert.Equal("  Vistoria da fachada", screen[Array.IndexOf(screen, "• (image icon_cloud)") + 1]);
                // The server's one is fetched and stored on opening.
                Assert.Contains("Detalhes da inspeção", app.Do("tap Vistoria da fachada"));
                // The fetched answer can be started like a local one, beginning at question 1.
                Assert.Contains("Checklist 1 de 10", app.Do("tap Iniciar inspeção"));
            }
        }

        [Fact]
        public void PeriodsFillTheDatesAStartAfterTheEndIsRefusedAndOfflineOnlyLocalAnswersAreFound()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                // 900 exists before login, so the login sync stores it locally; 901 is added
                // after, so only the server has it.
                AddOnServer(server, 900, "Vistoria da fachada", "2026-08-01T00:00:00");
                app.Do(LogIn);
                AddOnServer(server, 901, "Vistoria da cobertura", "2026-08-02T00:00:00");
                // Each date line ends in a ten-character yyyy-MM-dd value, which Substring takes.
                string Dates(string s) => string.Join(" ", Lines(s).Where(l => l.StartsWith("Date (")).Select(l => l.Substring(l.Length - 10)));
                string Day(int back) => DateTime.Today.AddDays(-back).ToString("yyyy-MM-dd");
                app.Do("tap icon_search");
                Assert.Equal(Day(0) + " " + Day(0), Dates(app.Do("tap Hoje")));
                Assert.Equal(Day(7) + " " + Day(0), Dates(app.Do("tap Última semana")));
                Assert.Equal(Day(30) + " " + Day(0), Dates(app.Do("tap Últimos 30 dias")));
                // A second tap on the same period clears it, and both fields fall back to the
                // placeholder date asserted here.
                Assert.Equal("1900-01-01 1900-01-01", Dates(app.Do("tap Últimos 30 dias")));

                // A start after the end is refused with a message and no search.
                var refused = app.Do("date Data inicial 2026-12-31", "date Data final 2026-01-01", "tap Buscar");
                Assert.Contains("A data final não pode ser anterior à data inicial.", refused);
                Assert.Contains("[Buscar]", app.Do("tap OK"));

                // Offline, by creation date over the last 30 days: the answer synced at login, not the one only on the server.
                var screen = app.Do("network off", "wait 5");
                Assert.Contains("Você está offline", screen);
                screen = app.Do("tap Últimos 30 dias", "tap Buscar", "wait 2");
                // Only 900, synced at login, is found; 901 exists only on the server.
                Assert.Equal(new[] { "• Vistoria da fachada" }, Lines(screen).Where(l => l.StartsWith("• ")));
            }
        }
    }
}
