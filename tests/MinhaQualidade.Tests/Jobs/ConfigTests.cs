/*
 * Drives the app's configuration flows end to end with AppHarness's device commands: scanning a
 * configuration QR code, typing the server URL by hand, the QR explanation popup, the sample
 * database, and the reconfiguration page's copy, share and backup actions. A harness without a
 * server opens on the scanner page. Passing ApiServer to AppHarness saves its URL first, so the
 * app opens past configuration. Each test checks the screen text the commands return, and several
 * also read the saved configuration through SOLRITRAApplication.GetConfigLib.
 */
using CyroTro;
using CyroTro.Views;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace MinhaQualidade.Tests.Jobs
{
    public class ConfigTests
    {
        /// <summary>
        /// This text is checked to tell that the login page has opened.
        /// </summary>
        const string Login = "Esqueci minha senha";

        [Fact]
        public void ConfigureByQrCodeSavesTheUrlAndOpensTheLogin()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness())
            {
                // A read too short to be a configuration leaves the scanner showing. A read that
                // is not a configuration shows the failure message instead.
                Assert.Contains("(camera scanner)", app.Do("scan short"));
                Assert.Contains("Não foi possível configurar o app", app.Do("scan not a configuration"));
                Assert.Contains("(camera scanner)", app.Do("tap Configurar novamente"));
                // A configuration QR code holds a JSON object with UrlServidor, and this one
                // points at the test server.
                var screen = app.Do("scan {\"UrlServidor\":\"" + server.Url + "\"}");
                Assert.Contains("App configurado", screen);
                Assert.Contains("vibrate", screen);
                Assert.Contains("beep", screen);
                Assert.Contains(Login, app.Do("tap Ir para o login"));
                // Restarting on the same data folder shows the URL was persisted: the app opens on
                // the login, not on the scanner, and the saved URL is the server's.
                app.Restart();
                Assert.Contains(Login, app.Screen);
                Assert.Equal(server.Url, SOLRITRAApplication.GetConfigLib().UrlServidor);
            }
        }

        [Fact]
        public void AReadStillQueuedWhenTheScannerPageGoesIsDropped()
        {
            using (var app = new AppHarness())
            {
                ((SOLRITRABaseQRCodePage)app.Page).zxing.RaiseScanResult(new Result("{\"UrlServidor\":\"http://127.0.0.1:1\"}", null, new ResultPoint[0], BarcodeFormat.QR_CODE));
                // Going back from the scanner, with no page under it, closes the app. IsClosed
                // holds only if the read already handed to the scanner did not bring up another
                // page after the scanner went.
                app.Do("back");
                Assert.True(HeadlessPlatform.IsClosed);
            }
        }

        [Fact]
        public void ConfigureByTypingTheUrlAcceptsOnlyHttpUrls()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                // Manual configuration opens with the entry filled in with the URL already saved,
                // here the server's.
                Assert.Contains("Entry (http://): " + server.Url, app.Do("tap Configurações", "tap Reconfigurar manualmente"));
                // With an empty URL, Pronto is disabled.
                Assert.Contains("[Pronto] (disabled)", app.Do("type URL "));
                foreach (var wrong in new[] { "abc", "ftp://x" })
                {
                    Assert.Contains("[Pronto]\n", app.Do("type URL " + wrong));
                    Assert.Contains("Não foi possível configurar o app", app.Do("tap Pronto"));
                    app.Do("tap Configurar novamente");
                }
                // The rejected URLs left the saved URL unchanged.
                Assert.Equal(server.Url, SOLRITRAApplication.GetConfigLib().UrlServidor);
                // A well-formed http URL is accepted and saved exactly as typed.
                Assert.Contains("App configurado", app.Do("type URL http://127.0.0.1:1", "tap Pronto"));
                Assert.Equal("http://127.0.0.1:1", SOLRITRAApplication.GetConfigLib().UrlServidor);
            }
        }

        [Fact]
        public void WhatIsAQrCodeExplainsAndCloses()
        {
            using (var app = new AppHarness())
            {
                Assert.Contains("O QR Code é um código que guarda a configuração do Minhas Inspeções", app.Do("tap O que é QR Code?"));
                // Closing the explanation returns to the scanner page.
                Assert.Contains("(camera scanner)", app.Do("tap Fechar"));
            }
        }

        [Fact]
        public void SampleDatabaseLogsInAsMestreAndEveryQuestionHasAPage()
        {
            using (var app = new AppHarness())
            {
                // Carregar asks for confirmation. Answering Não must leave the sample unloaded and
                // IsBaseExemplo false.
                app.Do("tap Usar o app com base de exemplo", "tap Carregar");
                Assert.Contains("Carregar base de exemplo", app.Do("tap Não"));
                Assert.False(SOLRITRAApplication.GetConfigLib().IsBaseExemplo);
                // Sim loads the sample, and the message gives the credentials that the next
                // commands log in with.
                Assert.Contains("usuário 'mestre' e senha 'valrelin'", app.Do("tap Carregar", "tap Sim"));
                var home = app.Do("tap OK", "type Usuário mestre", "type Senha valrelin", "tap Entrar");
                Assert.Contains("Olá, mestre", home);
                Assert.Contains("Serviço Alvernaria de Elevação - MANAUS - 2a Inspeção", home);
                // The first inspection is started and its question list opened through icon_list.
                var list = app.Do("tap Serviço Alvernaria de Elevação - MANAUS - 1a Inspeção", "tap Iniciar inspeção", "tap icon_list");
                // One control per question type: date, yes/no, text, QR, bar code, radio, combo, decimal.
                foreach (var control in new[] { "Date (*)", "( ) Sim", "Editor (Digite aqui o texto)", "[icon_qr_code_white]", "[icon_bar_code_white]", "( ) EQUIPE 1", "Selecione um item", "Entry (Digite o valor aqui...)" })
                    Assert.Contains(control, list);
                // The list shows one "• " line per question, and the sample inspection has 16.
                Assert.Equal(16, list.Split('\n').Count(l => l.StartsWith("• ")));
            }
        }

        [Fact]
        public void ReconfigureShowsCopiesAndSharesTheConfigurationAndBacksUp()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                var screen = app.Do("tap Example Item", "tap Configurações");
                Assert.Contains(server.Url, screen);
                Assert.Contains("ID do app: ", screen);
                // The QR code on the page holds exactly the JSON a configuration scan reads, so
                // scanning it on another device configures the same server.
                Assert.Equal("{\"UrlServidor\":\"" + server.Url + "\"}", ((SOLRITRAReconfigPage)app.Page).FindByName<ZXingBarcodeImageView>("QRCodeView").BarcodeValue);
                Assert.Contains("clipboard set " + server.Url, app.Do("tap iconCopy.png"));
                var png = Path.Combine(app.DataFolder, "QRCodeMinhaInspecao.png");
                Assert.Contains("share " + png, app.Do("tap iconShare.png"));
                // 0x89 is the first byte of the PNG signature, so the shared file is the QR code
                // written as a PNG in the data folder.
                Assert.Equal(0x89, File.ReadAllBytes(png)[0]);
                // The backup is shared from the data folder under a DataBase_ name. Exactly one
                // DataBase_*.db3 must exist there, and it must not be empty.
                Assert.Contains("share " + app.DataFolder + "/DataBase_", app.Do("tap Compartilhar backup do banco de dados"));
                Assert.True(new FileInfo(Directory.GetFiles(app.DataFolder, "DataBase_*.db3").Single()).Length > 0);
                Assert.Contains("(camera scanner)", app.Do("tap Reconfigurar por QR Code"));
            }
        }
    }
}
