/*
 * Exercises the new-inspection form opened by the plus icon on home. It covers the typed lookups
 * for project, form, task and contract period, the fields each form category asks for, and whether
 * Criar is enabled. Each test logs in, fills the form with harness commands such as type, date and
 * tap, then checks the screen and the server Store's formanswers, categorytasks and
 * categorymeasurements arrays. DueDate is a week after today in yyyy-MM-dd, the form the date
 * command takes.
 */
using System;
using System.Linq;
using Xunit;
using static MinhaQualidade.Tests.AppHarness;

namespace MinhaQualidade.Tests.Jobs
{
    public class NewInspectionTests
    {
        static readonly string DueDate = DateTime.Today.AddDays(7).ToString("yyyy-MM-dd");

        [Fact]
        public void CreatingATaskInspectionSendsTheAnswerAndItsTaskAndHomeListsIt()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(LogIn);
                // Each lookup text here gets a single hit, so the field is filled without a popup.
                app.Do("tap icon_plus_circle", "type Título Vistoria nova",
                    "type Projeto Aurora", "type Formulário Segurança", "type Tarefa Fundação", "date Data " + DueDate);
                var screen = app.Do("tap Criar");

                Assert.Contains("Inspeção criada com sucesso!", screen);
                // Single finds the new answer by its title and fails if there is none or more than
                // one.
                var answer = server.Store["formanswers"].Single(a => (string)a["description"] == "Vistoria nova");
                // The new answer has form 1, the logged-in user's code and status 1.
                Assert.Equal((1, "joao", 1), ((int)answer["formId"], (string)answer["userCode"], (int)answer["statusId"]));
                // Its task row is linked by answerId and carries the project and task ids the
                // lookups chose.
                var task = server.Store["categorytasks"].Single(t => (int)t["answerId"] == (int)answer["answerId"]);
                Assert.Equal((10, 100), ((int)task["projectId"], (int)task["taskId"]));

                // The success screen's button returns home, which lists the new answer.
                screen = app.Do("tap Leve-me à tela inicial");
                Assert.Contains("Olá, joao", screen);
                Assert.Contains("Vistoria nova", screen);
            }
        }

        [Fact]
        public void TheFormsCategoryAsksForATaskOrAPeriodAndALookupTakesOneHitOrOpensItsSearch()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(LogIn);
                app.Do("tap icon_plus_circle");

                // Many hits: the search popup opens with them and a tap takes one.
                var screen = app.Do("type Projeto Residencial");
                Assert.Contains("== popup ==", screen);
                Assert.Contains("Residencial Bosque", screen);
                Assert.Contains("OBR-001 - Residencial Aurora", app.Do("tap Residencial Aurora"));

                // A task form asks for a task, and one hit that is not a service task is refused.
                screen = app.Do("type Formulário Segurança");
                // Whole-line matching checks field labels, not titles that contain the word.
                Assert.Contains("Tarefa", Lines(screen));
                Assert.DoesNotContain("Medição", Lines(screen));
                // Administração is a single hit but not a service task, so an alert refuses it and
                // OK leaves the field empty.
                Assert.Contains("Selecione apenas tarefas de serviço.", app.Do("type Tarefa Administração"));
                Assert.DoesNotContain("Administração", app.Do("tap OK"));
                // A text with & is searched as it is, not split into other query parameters.
                var task = server.Store["activity-tasks"].First().DeepClone().AsObject();
                (task["taskId"], task["taskCode"], task["name"]) = (103, "T-04", "Portas & janelas");
                server.Store["activity-tasks"].Add(task);
                Assert.Contains("T-04 - Portas & janelas", app.Do("type Tarefa Portas & janelas"));

                // A measurement form asks for a contract period instead.
                screen = app.Do("type Formulário 2");
                Assert.Contains("Medição", Lines(screen));
                Assert.DoesNotContain("Tarefa", Lines(screen));
                // Choosing a contract lists its periods, and tapping 2026/02 selects one before
                // the answer is created.
                app.Do("type Medição Construtora", "tap 2026/02", "type Título Medição nova", "date Data " + DueDate, "tap Criar");
                var answer = server.Store["formanswers"].Single(a => (string)a["description"] == "Medição nova");
                // A measurement answer gets a categorymeasurements row with its contract and
                // period, and no categorytasks row.
                var period = server.Store["categorymeasurements"].Single(m => (int)m["answerId"] == (int)answer["answerId"]);
                Assert.Equal((500, "2026/02"), ((int)period["contractId"], (string)period["measurePeriod"]));
                Assert.Empty(server.Store["categorytasks"].Where(t => (int)t["answerId"] == (int)answer["answerId"]));

                // Starting it syncs and opens its header, from which it can be answered.
                screen = app.Do("tap Iniciar inspeção");
                Assert.Contains("Detalhes da inspeção", screen);
                Assert.Contains("Medição nova", screen);
                Assert.Contains("O serviço foi executado conforme o projeto?", app.Do("tap Continuar inspeção"));
            }
        }

        [Fact]
        public void AFormChosenBeforeTheProjectAsksForItsTaskAFormOfNoSuchCategoryTurnsCreateOffAndAFailedStartIsShown()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                var form = server.Store["forms"].First().DeepClone().AsObject();
                // Adds a form of category 3, whose category the new-inspection form has no field
                // for.
                form["formId"] = 4;
                form["title"] = "Movimentação de materiais";
                form["categoryId"] = 3;
                server.Store["forms"].Add(form);
                app.Do(LogIn);
                // The form is chosen before the project, and the task field is still asked for
                // once the project is set.
                var screen = app.Do("tap icon_plus_circle", "type Título Vistoria nova", "type Formulário Segurança", "type Projeto Aurora", "type Tarefa Fundação", "date Data " + DueDate);
                Assert.Contains("[Criar]", Lines(screen));
                // The task left from the first form does not count for a form that takes no task.
                Assert.Contains("[Criar] (disabled)", app.Do("type Formulário Movimentação"));

                // Starting the created one fails on the server: the user is told and the popup closes.
                app.Do("type Formulário Segurança", "tap Criar");
                // Clearing the server's bearer tokens makes the start's server call fail.
                lock (server.Store)
                    server.Store.Bearer.Clear();
                screen = app.Do("tap Iniciar inspeção");
                Assert.Contains("== Atenção ==", screen);
                // OK closes the alert and the popup, leaving the new-inspection page.
                Assert.Contains("Nova inspeção", app.Do("tap OK"));
            }
        }

        [Fact]
        public void ALookupsIconOpensItsSearchWhoseVerMaisBringsTheNextPage()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                // Twelve extra forms, ids 4 to 15, give the form search more than one page of ten.
                for (var id = 4; id <= 15; id++)
                {
                    var form = server.Store["forms"].First().DeepClone().AsObject();
                    form["formId"] = id;
                    form["title"] = "Formulário extra " + id;
                    server.Store["forms"].Add(form);
                }
                app.Do(LogIn);
                app.Do("tap icon_plus_circle", "type Projeto Aurora");
                // '#2' picks the second search icon, the form lookup's; Pesquisar with no text
                // lists the first page of ten.
                var screen = app.Do("tap iconSearch.png #2", "tap Pesquisar");
                Assert.Equal(10, Lines(screen).Count(l => l.StartsWith("• ")));
                // Ver mais appends the next page, 15 in all.
                Assert.Equal(15, Lines(app.Do("tap Ver mais")).Count(l => l.StartsWith("• ")));
                // Choosing a form from the results lets the third icon, the task lookup's, open
                // its search.
                Assert.Contains("Pesquisar Tarefa por:", app.Do("tap Inspeção de Segurança da Obra", "tap iconSearch.png #3"));
            }
        }
    }
}
