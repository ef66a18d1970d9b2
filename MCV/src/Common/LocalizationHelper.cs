using System.Globalization;
using System.Resources;
using MCV.Model;

namespace MCV.Common
{
    /// <summary>
    /// The viewer's own texts (ResourceEn, ResourceJp, ResourceCh) in the language of
    /// OptionSetting.LanguageCode, and the culture of a language code.
    /// </summary>
    public static class LocalizationHelper
    {
        /// <summary>
        /// The text of the key in the current language; defaultText when the table has no text for it.
        /// </summary>
        public static string getString(string key, string defaultText)
        {
            string text = null;
            try
            {
                text = GetResourceManager(OptionSetting.LanguageCode).GetString(key);
            }
            catch (MissingManifestResourceException)
            {
            }
            return string.IsNullOrEmpty(text) ? defaultText : text;
        }

        private static ResourceManager GetResourceManager(string languageCode)
        {
            switch (languageCode)
            {
                case "ja":
                case "jp":
                    return ResourceJp.ResourceManager;
                case "ch":
                case "zh":
                    return ResourceCh.ResourceManager;
                default:
                    return ResourceEn.ResourceManager;
            }
        }

        /// <summary>
        /// The culture of a language code as OptionSetting takes it; en-US for an empty or unknown code.
        /// </summary>
        public static CultureInfo GetCultureInfo(string languageCode)
        {
            switch (languageCode)
            {
                case "ko":
                    return new CultureInfo("ko-KR");
                case "ja":
                case "jp":
                    return new CultureInfo("ja-JP");
                case "ch":
                case "zh":
                    return new CultureInfo("zh-CN");
                case "tw":
                    return new CultureInfo("zh-TW");
                default:
                    try
                    {
                        return string.IsNullOrEmpty(languageCode) ? new CultureInfo("en-US") : new CultureInfo(languageCode);
                    }
                    catch (CultureNotFoundException)
                    {
                        return new CultureInfo("en-US");
                    }
            }
        }
    }
}
