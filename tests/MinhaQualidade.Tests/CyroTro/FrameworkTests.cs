using CyroTro.Utils;
using System.Security.Cryptography;
using Xunit;

namespace MinhaQualidade.Tests.CyroTro
{
    public class FrameworkTests
    {
        [Fact]
        public void PasswordEncryptionIsStableAndReversibleOnlyWithItsKey()
        {
            var cripto = new SOLRITRACriptografia();
            var stored = cripto.Encrypt("s3nha");

            // Offline login compares the stored text with a fresh encryption of the typed password.
            Assert.Equal(stored, cripto.Encrypt("s3nha"));
            Assert.NotEqual(stored, cripto.Encrypt("s3nhA"));
            Assert.Equal("s3nha", cripto.Decrypt(stored));
            Assert.ThrowsAny<CryptographicException>(() => new Criptografia().Decrypt(stored, "other key"));
        }
    }
}
