using MinhaQualidade.Views;
using Xunit;

namespace MinhaQualidade.Tests.App
{
    public class StartTests
    {
        [Fact]
        public void FreshInstallOpensTheQrConfigurationPage()
        {
            using (var app = new AppHarness())
            {
                Assert.IsType<QRCodePage>(app.Page);
                Assert.Contains("(camera scanner)", app.Screen);
            }
        }
    }
}
