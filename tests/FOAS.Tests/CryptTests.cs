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
            // an empty value decrypts to itself (text that is not cipher text: LicenceTests' key that is not valid)
            Assert.Equal("", UtilService.DecryptText(""));
        }
    }
}
