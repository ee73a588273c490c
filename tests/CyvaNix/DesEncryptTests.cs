using CyvaNix.Common;
using Xunit;

namespace Tests.CyvaNix
{
    public class DesEncryptTests
    {
        // Stored passwords are kept encrypted and decrypted at login.
        [Fact]
        public void PasswordRoundTrip()
        {
            string stored = DesEncrypt.GetEncryptPwd("pa55word");

            Assert.NotEqual("pa55word", stored);
            Assert.Equal("pa55word", DesEncrypt.GetDecryptPwd(stored));
        }
    }
}
