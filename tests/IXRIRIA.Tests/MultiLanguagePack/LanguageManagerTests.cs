using IXRIRIA.MATRIX.MultiLanguagePack;
using Xunit;

namespace IXRIRIA.Tests.MultiLanguagePack
{
    public class LanguageManagerTests
    {
        [Fact]
        public void SetLanguageSwitchesTheTableAndUnknownCodesFallBackToEnglish()
        {
            LanguageManager.SetLanguage("pl");
            Assert.Equal("Text", LanguageManager.MSG_TextFile);
            LanguageManager.SetLanguage("th");
            Assert.Equal("TEXT FILE", LanguageManager.MSG_TextFile);

            Assert.Equal("Clear 範囲に値を除去", LanguageManager.GetLanguageForStringResource("pl", "ActClear"));
            Assert.Equal(LanguageManager.GetLanguageForStringResource("en", "ActClear"),
                         LanguageManager.GetLanguageForStringResource("xx", "ActClear"));
            Assert.Null(LanguageManager.GetLanguageForStringResource("en", "no such key"));
        }
    }
}
