using FOAS.CodeLibrary;
using Xunit;

namespace FOAS.Tests
{
    public class CryptTests
    {
        [Fact]
        public void PasswordEncryptsTheSameWayAndDecryptsBack()
        {
            string once = UtilService.EncryptText("Secret'1");
            Assert.Equal(once, UtilService.EncryptText("Secret'1"));
            Assert.DoesNotContain("'", once);
            Assert.NotEqual("Secret'1", once);
            Assert.Equal("Secret'1", UtilService.DecryptText(once));
        }

        [Fact]
        public void TextThatIsNotCipherTextDecryptsToTheErrorMarker()
        {
            Assert.Equal(FOASCommon.ERROR_STRING, UtilService.DecryptText("not cipher text"));
            Assert.Equal(FOASCommon.ERROR_STRING, UtilService.DecryptText("ABCD"));
            Assert.Equal("", UtilService.DecryptText(""));
        }
    }
}
