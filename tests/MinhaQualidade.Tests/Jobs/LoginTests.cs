using Xunit;

namespace MinhaQualidade.Tests.Jobs
{
    public class LoginTests
    {
        [Fact]
        public void LogInOnlineOpensHomeWithTheUsersInspections()
        {
            using (var server = new ApiServer())
            using (var app = new AppHarness(server))
            {
                var screen = app.Do("type Usuário joao", "type Senha 1234", "tap Entrar");
                Assert.Contains("joao", screen);
            }
        }
    }
}
