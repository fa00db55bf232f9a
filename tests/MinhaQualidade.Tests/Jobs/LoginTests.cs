/*
 * Covers login, remembered passwords, offline login, logout, the sync timer around logout and
 * password recovery, driving the app through AppHarness against an ApiServer. Assertions read the
 * rendered screen or count rows in the local SQLite tables. Local counts every row of a
 * repository's table; Syncs counts sync logs by user name. Restart starts the app again within the
 * same harness, so what earlier runs stored decides the first screen.
 */
using CyroTro.Models;
using CyroTro.Qualidade.Repository;
using CyroTro.Repository;
using CyroTro.Services;
using System.Linq;
using MinhaQualidade.Repository;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace MinhaQualidade.Tests.Jobs
{
    public class LoginTests
    {
        /// <summary>
        /// A link on the login page, used to recognize that page on screen.
        /// </summary>
        const string LoginPage = "Esqueci minha senha";

        static int Local<T>(DatabaseSQLite<T> repo) where T : class, IRMSBaseModel, new() => repo.GetAllItems().CountAsync().Result;

        /// <summary>
        /// With an empty user it counts the logs written while nobody is logged in.
        /// </summary>
        static int Syncs(string user) => new LogSincronismoRepository().GetAllItems(l => l.usuario == user).CountAsync().Result;

        [Fact]
        public void LogInOnlineOpensHomeWithTheUsersInspections()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                var screen = app.Do(AppHarness.LogIn);
                Assert.Contains("Olá, joao", screen);
                Assert.Contains("Inspeção de segurança - Bloco A", screen);
                // The first sync had the token and downloaded the answers; the user is stored once.
                Assert.Equal(5, Local(new FormRespostaRepository()));
                Assert.Equal(1, Local(new UserLoginRepository()));
            }
        }

        [Fact]
        public void RememberPasswordLogsInByItselfOnTheNextStart()
        {
            using (var server = new ApiServer())
            {
                using (var app = new AppHarness(server))
                {
                    // With Lembrar senha checked, the next start logs in without input and opens
                    // home.
                    app.Do("type Usuário joao", "type Senha 1234", "tap Lembrar senha", "tap Entrar");
                    app.Restart();
                    Assert.Contains("Olá, joao", app.Screen);
                    Assert.Contains("Inspeção de segurança - Bloco A", app.Screen);
                }
                using (var app = new AppHarness(server))
                {
                    // A login without that checkbox leaves the next start on the login page.
                    app.Do(AppHarness.LogIn);
                    app.Restart();
                    Assert.Contains(LoginPage, app.Screen);
                }
            }
        }

        [Fact]
        public void LogInOfflineWithTheStoredPassword()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                // The first user logs in with the password remembered and logs out. The second
                // user then logs in without it, and the network goes off.
                app.Do("type Usuário joao", "type Senha 1234", "tap Lembrar senha", "tap Entrar", "tap Example Item", "tap Desconectar", "tap Sim");
                app.Do("type Usuário maria", "type Senha 4321", "tap Entrar", "network off");
                app.Restart();
                // Offline, a wrong password for the first user is refused against the stored
                // credentials.
                var screen = app.Do("tap Example Item", "tap Desconectar", "tap Sim", "type Usuário joao", "type Senha 9999", "tap Entrar");
                Assert.Contains("Dados de acesso inválidos.", screen);
                // A wrong password does not make joao the last login, whose password the next start fills in.
                app.Restart();
                Assert.Contains("Olá, maria", app.Screen);
                // Offline still, the first user's right password is accepted, and home shows that
                // user's stored inspections.
                screen = app.Do("tap Example Item", "tap Desconectar", "tap Sim", "type Usuário joao", "type Senha 1234", "tap Entrar");
                Assert.Contains("Olá, joao", screen);
                Assert.Contains("Inspeção de segurança - Bloco A", screen);
            }
        }

        [Fact]
        public void LogOutAsksAndReturnsToTheLoginWhoseBackClosesTheApp()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                // Logout asks first; Não keeps the user home and Sim returns to the login page.
                Assert.Contains("Deseja realmente deslogar da aplicação?", app.Do("tap Example Item", "tap Desconectar"));
                Assert.Contains("Olá, joao", app.Do("tap Não"));
                Assert.Contains(LoginPage, app.Do("tap Example Item", "tap Desconectar", "tap Sim"));
                app.Do("back");
                // HeadlessPlatform.IsClosed reports that back on the login page closed the app.
                Assert.True(HeadlessPlatform.IsClosed);
            }
        }

        [Fact]
        public void AfterLogOutTheTimerSyncsNoMoreAndLoggingInAgainSyncsOnceAMinute()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do(AppHarness.LogIn);
                // The count taken before logout; any timer sync while logged out would raise it.
                var loggedOut = Syncs("");
                app.Do("tap Example Item", "tap Desconectar", "tap Sim", "wait 61");
                Assert.Equal(loggedOut, Syncs(""));
                app.Do(AppHarness.LogIn);
                // Out and in again within the minute: still one timer, syncing for the user.
                app.Do(new[] { "tap Example Item", "tap Desconectar", "tap Sim" }.Concat(AppHarness.LogIn).ToArray());
                var before = Syncs("joao");
                app.Do("wait 61");
                // Exactly one more log after a minute shows a single timer survived the logout and
                // login; two timers would have added two.
                Assert.Equal(before + 1, Syncs("joao"));
            }
        }

        [Fact]
        public void RecoverThePasswordWithTheMailedToken()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                app.Do("tap Esqueci minha senha", "type E-mail joao@example.com", "tap Trocar senha");
                // The server keeps the mailed recovery token per address, so the test reads it
                // from the store.
                var token = server.Store.RecoveryTokens["joao@example.com"];
                // New passwords that differ, abcd and abce, leave Alterar senha disabled.
                Assert.Contains("[Alterar senha] (disabled)", app.Do("type Token " + token, "type Sua nova senha abcd", "type Repita a nova senha abce"));
                Assert.Contains("Senha alterada", app.Do("type Repita a nova senha abcd", "tap Alterar senha"));
                app.Do("tap Ir para o login");
                // LogIn types the old password, which the server now refuses; typing the new one
                // then logs in.
                Assert.Contains("Usuário ou senha inválidos.", app.Do(AppHarness.LogIn));
                Assert.Contains("Olá, joao", app.Do("type Senha abcd", "tap Entrar"));
            }
        }

        [Fact]
        public void LoginErrorsKeepTheUserOnTheLoginPage()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                // Entrar stays disabled while only the user field is filled.
                Assert.Contains("[Entrar] (disabled)", app.Do("type Usuário joao"));
                var screen = app.Do("type Senha 9999", "tap Entrar");
                Assert.Contains("Usuário ou senha inválidos.", screen);
                Assert.Contains(LoginPage, screen);
                // A user the server denies the app gets its own alert, and OK returns to the login
                // page.
                Assert.Contains("Usuário sem permissão para usar o aplicativo Minhas Inspeções.", app.Do("type Usuário carlos", "type Senha 5555", "tap Entrar"));
                Assert.Contains(LoginPage, app.Do("tap OK"));
                app.Do("tap Esqueci minha senha");
                // A long name before the @ is checked at once on every change.
                var watch = System.Diagnostics.Stopwatch.StartNew();
                Assert.Contains("Formato de e-mail inválido.", app.Do("type E-mail joaopedrodasilvasantosneto90@x"));
                // Typing and checking the long address must finish within five seconds.
                Assert.InRange(watch.Elapsed.TotalSeconds, 0, 5);
            }
        }
    }
}
