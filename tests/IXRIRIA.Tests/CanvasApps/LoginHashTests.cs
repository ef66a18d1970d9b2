using iCANVAS.Common;
using Xunit;

namespace IXRIRIA.Tests.CanvasApps
{
    public class LoginHashTests
    {
        /// <summary>
        /// The designer's login (036 WinLogin) accepts a password whose SHA-512 matches MTX_USER.USER_PWD, compared
        /// upper-cased: the hash must be the standard one (FIPS 180-2 test vector "abc"), as hex.
        /// </summary>
        [Fact]
        public void Sha512OfThePasswordIsTheStandardHexDigest()
        {
            Assert.Equal("DDAF35A193617ABACC417349AE20413112E6FA4E89A97EA20A9EEEE64B55D39A2192992A274FC1A836BA3C23A3FEEBBD454D4423643CE80E2A9AC94FA54CA49F",
                Utility.getSha512Encrypt("abc").ToUpper());
        }
    }
}
