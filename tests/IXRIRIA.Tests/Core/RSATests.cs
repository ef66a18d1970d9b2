using Xunit;
using RSA = IXRIRIA.MATRIX6.Core.Util.Secure.RSA;

namespace IXRIRIA.Tests.Core
{
    public class RSATests
    {
        [Fact]
        public void AGeneratedKeyDecryptsWhatItEncrypted()
        {
            var key = RSA.GenRSAKey();
            Assert.Equal("비번 pw", RSA.RSADecrypt(key, RSA.RSAEncrypt(key, "비번 pw")));
        }
    }
}
