using CyroTro.Models;
using CyroTro.Repository;
using CyroTro.Utils;
using System.Security.Cryptography;
using System.Threading.Tasks;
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

        [Fact]
        public async Task RepositorySavesFindsAndDeletesRows()
        {
            TestData.NewDataFolder();
            var repository = new AttachFileRepository();
            var model = new AttachFileModel() { idReferenceKey = 7, filePath = "a.png", typeId = 1, recCreatedBy = "joao" };

            await repository.SaveAsync(model);
            model.filePath = "b.png";
            await repository.SaveAsync(model);

            var found = await repository.GetAllItems(p => p.idReferenceKey == 7).ToListAsync();
            Assert.Single(found);
            Assert.Equal("b.png", found[0].filePath);

            await repository.DeleteAsync(model);
            Assert.False(await repository.Exists(p => p.idReferenceKey == 7));
        }
    }
}
