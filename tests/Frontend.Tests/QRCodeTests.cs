using BackendLibrary.Backend.Utils;
using Xunit;

namespace Frontend.Tests
{
    public class QRCodeTests
    {
        [Fact]
        public void EncrypterV2DecryptsWhatItEncrypts()
        {
            string encrypted = QRCodeEncrypterV2.Encrypt("1234509876");
            Assert.NotEqual("1234509876", encrypted);
            Assert.Equal("1234509876", QRCodeEncrypterV2.Decrypt(encrypted));
        }
    }
}
