/*
 * Drives the app through a seeded ten-question inspection with AppHarness text commands. For each
 * question type it checks the view model while answering and the row stored in SQLite after
 * Próximo. OpenAt logs in, opens the inspection and replays the Answers table to reach a given
 * question. Vm reads the current page's view model, and Saved reads the stored item of answer 101
 * straight from the database file. Each test builds its own ApiServer and AppHarness in using
 * statements.
 */
using Android.Content.PM;
using CyroTro.Android;
using CyroTro.Models;
using CyroTro.Qualidade;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.ViewModel;
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace MinhaQualidade.Tests.Jobs
{
    /// <summary>
    /// Answers the seed's sequential inspection (answer 101, one question of each type) as the user does.
    /// </summary>
    public class QuestionTests
    {
        // What answers each question of form 1 so that Próximo is enabled (8 needs nothing).
        static readonly string[][] Answers =
        {
            new[] { "tap Sim" },
            new[] { "date datePicker 2026-05-01" },
            new[] { "type EntryQuant 12,5", "tap Adicionar observação", "type editorObs Medido com trena" },
            new[] { "pick picker Regular" },
            new[] { "tap Parcial" },
            new[] { "tap Kit de primeiros socorros" },
            new[] { "type Informar manualmente EXTINTOR-0042" },
            new string[0],
            new[] { "tap Assinar", "sign", "tap Continuar" },
            new[] { "type editorText Tudo em ordem" },
        };

        /// <summary>
        /// Logs joao in, starts answer 101 from its header page and answers the questions before the given one.
        /// </summary>
        static string OpenAt(AppHarness app, int question)
        {
            // Each Do returns the rendered screen text, which later steps search; here it is the
            // screen right after login.
            var screen = app.Do(AppHarness.LogIn);
            // The login's synchronisation may outlast the device's quiet time on a busy machine.
            for (int i = 0; i < 30 && !screen.Contains("Bloco A"); i++)
                screen = app.Do("wait 0");
            // Opens the inspection header by its description and starts it, which lands on
            // question 1.
            screen = app.Do("tap Inspeção de segurança - Bloco A", "tap Iniciar inspeção");
            // Answers is zero-based and questions one-based, so OpenAt(app, 3) replays Answers[0]
            // and Answers[1], each followed by Próximo, and should stop on question 3.
            for (int q = 1; q < question; q++)
                screen = app.Do(Answers[q - 1].Append("tap Próximo").ToArray());
            // If any replayed answer left Próximo disabled, the page would not advance and the
            // test fails here rather than later.
            Assert.Contains($"Checklist {question} de 10", screen);
            return screen;
        }

        /// <summary>
        /// The cast needs the current page's BindingContext to derive from RMSQBaseQuestViewModel,
        /// so it throws on pages without one, such as the finish page.
        /// </summary>
        static RMSQBaseQuestViewModel Vm(AppHarness app) => (RMSQBaseQuestViewModel)app.Page.BindingContext;

        static FormRespostaItem Saved(AppHarness app, int question)
        {
            // Opens its own connection to the app's database file, so the assertions see what the
            // app has written rather than view-model state.
            using var db = new SQLite.SQLiteConnection(Path.Combine(app.DataFolder, "DataBase.db3"));
            // Single throws when the row is missing or duplicated, so every call also checks that
            // exactly one item exists for the question.
            return db.Query<FormRespostaItem>("select * from FormRespostaItem where answerId = ? and questionId = ?", 101, question).Single();
        }

        [Fact]
        public void YesNoSetsOneOrZeroRestylesThePanelsAndClearsOnASecondTap()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 1);
            // Question 1 is the yes/no type; the specific view model type gives access to the
            // colour and dash properties.
            var vm = (RMSQQuestYorNViewModel)Vm(app);
            app.Do("tap Sim");
            Assert.Equal(1, vm.RespostaItem.answerInteger);
            Assert.Equal(Color.FromHex(Dicionarios.COR_VERDE), vm.SimColor);
            Assert.Empty(vm.SimDash.Pattern);
            // A second tap on the chosen option clears the answer back to null and greys the panel
            // again.
            app.Do("tap Sim");
            Assert.Null(vm.RespostaItem.answerInteger);
            Assert.Equal(Color.FromHex(Dicionarios.COR_CINZA), vm.SimColor);
            app.Do("tap Não");
            Assert.Equal(0, vm.RespostaItem.answerInteger);
            Assert.Equal(Color.FromHex(Dicionarios.COR_VERMELHO), vm.NaoColor);
            // Leaving on Não stores 0, which shows that 0 is kept as a value and not treated as
            // unanswered.
            Assert.Contains("Checklist 2 de 10", app.Do("tap Próximo"));
            Assert.Equal(0, Saved(app, 1).answerInteger);
        }

        [Fact]
        public void DateIsSavedAndShownAgainAfterBack()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 2);
            app.Do("date datePicker 2026-05-01", "tap Próximo");
            Assert.Equal(new DateTime(2026, 5, 1), Saved(app, 2).answerDate);
            // Going back re-renders question 2 with the stored date shown in the picker.
            Assert.Contains("Date (*): 2026-05-01", app.Do("back"));
            // Back from the first question leaves the inspection at that question.
            app.Do("back", "back");
            Assert.Equal((0, 1), (App.GetContexto().indiceQuestaoAtual, App.GetContexto().RespostaItem?.questionId));
        }

        [Fact]
        public void ComboSavesThePickedItemsId()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 4);
            app.Do("pick picker Regular", "tap Próximo");
            // The stored value is the picked item's id, not its text.
            Assert.Equal(2, Saved(app, 4).answerInteger);
        }

        [Fact]
        public void RadioSetsTheTappedItemsIdAndClearsOnASecondTap()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 5);
            app.Do("tap Parcial");
            Assert.Equal(5, Vm(app).RespostaItem.answerInteger);
            // The second tap unmarks the option, which is drawn as "( )".
            Assert.Contains("( ) Parcial", app.Do("tap Parcial"));
            Assert.Null(Vm(app).RespostaItem.answerInteger);
            app.Do("tap Ausente");
            Assert.Equal(6, Vm(app).RespostaItem.answerInteger);
        }

        [Fact]
        public void InTheListARadioClearedByASecondTapIsSaved()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 1);
            // icon_list opens the list of all questions, and answering question 5 there saves the
            // row at once, without Próximo.
            app.Do("tap icon_list", "tap Parcial");
            Assert.Equal(5, Saved(app, 5).answerInteger);
            app.Do("tap Parcial");
            Assert.Null(Saved(app, 5).answerInteger);
        }

        [Fact]
        public void MultipleChoiceShowsTheQuestionsItemsAndSavesTheChosenOne()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            var screen = OpenAt(app, 6);
            Assert.Contains("( ) Extintor", screen);
            Assert.Contains("( ) Placas de aviso", screen);
            // With nothing chosen, Próximo is drawn disabled.
            Assert.Contains("[Próximo] (disabled)", screen);
            app.Do("tap Kit de primeiros socorros", "tap Próximo");
            Assert.Equal(8, Saved(app, 6).answerInteger);
            // Back from question 7 redraws question 6 with the stored choice marked "(o)".
            Assert.Contains("(o) Kit de primeiros socorros", app.Do("back"));
        }

        [Fact]
        public void QRCodeReadByTheCameraOrTypedIsTheAnswer()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 7);
            // The scan command then stands in for the camera decoding a value.
            Assert.Contains("(camera scanner)", app.Do("tap Ler QR Code"));
            Assert.Contains("EXTINTOR-0042", app.Do("scan EXTINTOR-0042"));
            Assert.Equal("EXTINTOR-0042", Vm(app).RespostaItem.answerText);
            // Typing in the manual field replaces the scanned value.
            app.Do("type Informar manualmente EXTINTOR-0099");
            Assert.Equal("EXTINTOR-0099", Vm(app).RespostaItem.answerText);
        }

        [Fact]
        public void BarCodeReadByTheCameraIsTheAnswer()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 8);
            Assert.Contains("Escaneando código de barras", app.Do("tap Ler código de barras"));
            // The bar code scanner turns the activity to landscape while it is open, and the scan
            // restores portrait.
            Assert.Equal(ScreenOrientation.Landscape, SOLRITRAMainActivity.Current.RequestedOrientation);
            app.Do("scan 7891234567895");
            Assert.Equal(ScreenOrientation.Portrait, SOLRITRAMainActivity.Current.RequestedOrientation);
            // Question 8 needs no answer to go on, but here it carries the scanned text.
            app.Do("tap Próximo");
            Assert.Equal("7891234567895", Saved(app, 8).answerText);
        }

        [Fact]
        public void SignatureWritesAPngWhenDrawnAndNothingWhenBlank()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 9);
            // Continuing from a blank pad leaves answerText empty and HasImageSign unset.
            app.Do("tap Assinar", "tap Continuar");
            Assert.Empty(Vm(app).RespostaItem.answerText);
            Assert.Null(Vm(app).RespostaItem.HasImageSign);
            // Limpar wipes a drawn signature, and the pad reports itself blank again.
            Assert.Contains("(signature pad: blank)", app.Do("tap Assinar", "sign", "tap Limpar"));
            var screen = app.Do("sign", "tap Continuar");
            Assert.Contains("[Assinar novamente]", screen);
            var item = Vm(app).RespostaItem;
            Assert.True(File.Exists(item.answerText));
            // answerText holds the full path of the image written in the data folder under an IMG_
            // prefix.
            Assert.StartsWith(Path.Combine(app.DataFolder, "IMG_"), item.answerText);
            Assert.True(item.HasImageSign);
        }

        [Fact]
        public void TextIsTheAnswerAndTheLastQuestionLeadsToTheFinishPage()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 10);
            app.Do("type editorText Tudo em ordem");
            Assert.Equal("Tudo em ordem", Vm(app).RespostaItem.answerText);
            // Próximo on the last question opens the finish page instead of an eleventh question.
            Assert.Contains("Você concluiu a inspeção", app.Do("tap Próximo"));
            Assert.Equal("Tudo em ordem", Saved(app, 10).answerText);
        }

        [Fact]
        public void EvidenceIsAttachedShownDeletedAndRefusedOver100MB()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 1);
            // The photo is made outside the data folder, in its parent, so the IMG_ file found
            // below must be the copy made by attaching.
            var photo = Path.Combine(app.DataFolder, "..", Guid.NewGuid() + ".jpg");
            File.WriteAllBytes(photo, new byte[2000]);
            var screen = app.Do("tap Anexar", "tap icon_picture_blue", "file " + photo);
            Assert.Contains("[icon_picture_blue]", screen);
            // Single also proves that attaching made exactly one copy.
            var file = Directory.GetFiles(app.DataFolder, "IMG_*.jpg").Single();
            Assert.Contains("Evidências", app.Do("tap icon_picture_blue"));
            // Removal asks for confirmation; once confirmed, both the file and the list entry are
            // gone.
            app.Do("tap DeleteEvidenceButton", "tap Sim, remover");
            Assert.False(File.Exists(file));
            Assert.Empty(Vm(app).RespostaItem.listAnexos);

            // Audio: stopped at once it has recorded nothing; the tile shows as soon as the recorder closes.
            Assert.Contains("Nenhum som foi detectado. Grave novamente.", app.Do("tap Anexar", "tap icon_microphone_blue", "tap imageRecord", "tap imageStop"));
            // After OK dismisses the message, a two-second recording yields one WAV file.
            screen = app.Do("tap OK", "tap imageRecord", "wait 2", "tap imageStop", "tap OK");
            Assert.Contains("[icon_microphone_blue]", screen);
            Assert.Single(Directory.GetFiles(app.DataFolder, "AUD_*.wav"));

            var big = Path.Combine(app.DataFolder, "..", Guid.NewGuid() + ".mp4");
            using (var stream = File.Create(big))
                stream.SetLength(101_000_000);
            Assert.Contains("ultrapassa o tamanho máximo de 100 MB", app.Do("tap icon_plus", "tap icon_video_att_blue", "file " + big));
            // After OK the attachment chooser is showing again, with its audio option.
            Assert.Contains("Gravar áudio", app.Do("tap OK"));
            app.Do("tap Cancelar");
            // Only the audio remains, so the refused video was never added.
            Assert.Single(Vm(app).RespostaItem.listAnexos);
            File.Delete(big);
        }

        [Fact]
        public void AudioRecordedFromTheCompactListIsAmongItsEvidence()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            app.Do(AppHarness.LogIn);
            // The recorder opens beneath the question's evidence popup, which is closed to reach it.
            app.Do("tap Medição de janeiro - Contrato C-100", "tap Iniciar inspeção", "tap icon_attach_blue", "tap Anexar", "tap icon_microphone_blue",
                   "tap OK", "tap imageRecord", "wait 2", "tap imageStop", "tap OK");
            Assert.Contains("[icon_microphone_blue]", app.Do("tap icon_attach_blue"));
        }

        [Fact]
        public void MandatoryObservationKeepsNextDisabledUntilGiven()
        {
            using var server = new ApiServer();
            using var app = new AppHarness(server);
            OpenAt(app, 3);
            // Question 3 requires an observation, so a quantity alone keeps Próximo disabled.
            Assert.Contains("[Próximo] (disabled)", app.Do("type EntryQuant 12,5"));
            var screen = app.Do("tap Adicionar observação", "type editorObs Medido com trena");
            Assert.Contains("[Próximo]", screen);
            Assert.DoesNotContain("(disabled)", screen);
            app.Do("tap Próximo");
            Assert.Equal("Medido com trena", Saved(app, 3).observation);
            // "12,5", typed with a comma, is stored as 12.5, so the entry reads the comma as the
            // decimal separator.
            Assert.Equal(12.5m, Saved(app, 3).answerDecimal);
        }
    }
}
