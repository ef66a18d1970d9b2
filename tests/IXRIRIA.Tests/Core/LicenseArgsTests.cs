using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using Xunit;

namespace IXRIRIA.Tests.Core
{
    public class LicenseArgsTests
    {
        [Theory]
        [InlineData("SUCCESS!KEY!USER!20991231!30", enLicenseStatus.licRegistered, 30)]
        [InlineData("TRIAL!20991231!5", enLicenseStatus.licTrial, 5)]
        [InlineData("FAIL!20000101", enLicenseStatus.licExpired, 0)]
        [InlineData("FAILCODE!ERR02022", enLicenseStatus.licOverCount, 0)]
        [InlineData("FAILCODE!ERR03009", enLicenseStatus.licIllegal, 0)]
        public void RepliesMapToTheirStatus(string reply, enLicenseStatus status, int remainDays)
        {
            var license = new LicenseArgs(reply);
            Assert.Equal(status, license.Status);
            Assert.Equal(remainDays, license.RemainDays);
        }
    }
}
