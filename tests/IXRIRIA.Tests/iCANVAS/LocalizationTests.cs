using iCANVAS.Localization;
using Xunit;

namespace IXRIRIA.Tests.iCANVAS
{
    public class LocalizationTests
    {
        [Fact]
        public void GetStringReadsTheTableOfTheLanguageAndFallsBackToTheDefault()
        {
            LocalizationHelper.LanguageCode = "jp";
            Assert.Equal("ログイン ボタン", LocalizationHelper.getString("BTN_LOG_IN", "Log in"));
            // A text with two lines comes back with its line break.
            Assert.Contains("\n", LocalizationHelper.getString("ERROR_UNKNOWN"));
            LocalizationHelper.LanguageCode = "vi";
            Assert.Equal("ログイン ボタン", LocalizationHelper.getString("BTN_LOG_IN", "Log in"));
            Assert.Equal("Log in", LocalizationHelper.getString("NO_SUCH_KEY", "Log in"));
            // An entry without text gives the default too.
            Assert.Equal("7", LocalizationHelper.getString("tbxBckCycle", "7"));
            LocalizationHelper.LanguageCode = null;
        }
    }
}
