/*
 * Looks up UI strings in one of five resource sets chosen by language, returning the caller's
 * default when a key has no non-empty entry. The static LanguageCode, when set, is shared by every
 * lookup and overrides the current thread's UI culture. When it is not set, getLocaleStr reduces
 * that culture to a short code. GetDefaultFont makes the same language choice to pick a font.
 */
using System;
using System.Text;
using System.Data;
using System.Resources;
using System.Threading;

namespace iCANVAS.Localization
{
    public class LocalizationHelper
    {
        /// <summary>
        /// getString matches the codes ja/jp, ko/kr, zh/ch and vi case-sensitively, so "JA" yields
        /// English strings. GetDefaultFont upper-cases the code first.
        /// </summary>
        public static string LanguageCode { get; set; }

        /// <summary>
        /// Returns an empty string when the key has no entry.
        /// </summary>
        public static string getString(string key)
        {
            return getString(key, string.Empty);
        }

        /// <summary>
        /// Example: with LanguageCode unset and UI culture ja-JP, the code becomes "jp" and the key
        /// is read from Resource_jp. A null key makes ResourceManager.GetString throw
        /// ArgumentNullException.
        /// </summary>
        public static string getString(string key, string defValue)
        {
            string ret = null;

            string lang = LanguageCode;
            if (string.IsNullOrEmpty(lang))
            {
                lang = getLocaleStr();
            }

            switch (lang)
            {
                case "ja":
                case "jp":
                    ret = iCANVAS.Localization.Resources.Resource_jp.ResourceManager.GetString(key);
                    break;

                case "ko":
                case "kr":
                    ret = iCANVAS.Localization.Resources.Resource_kr.ResourceManager.GetString(key);
                    break;

                case "zh":
                case "ch":
                    ret = iCANVAS.Localization.Resources.Resource_cn.ResourceManager.GetString(key);
                    break;

                case "vi":
                    ret = iCANVAS.Localization.Resources.Resource_vi.ResourceManager.GetString(key);
                    break;

                default:
                    ret = iCANVAS.Localization.Resources.Resource_en.ResourceManager.GetString(key);
                    break;
            }

            // Empty entries count as missing, and literal backslash-n pairs in the stored text
            // become real line breaks.
            return string.IsNullOrEmpty(ret) ? defValue : ret.Replace("\\n", "\n");
        }

        /// <summary>
        /// Only exact culture names are mapped: ja-JP, the listed Chinese names and ko-KR. Neutral
        /// names such as "ja", and every other culture, give "en", and the explicit English and
        /// other cases end in the same branch as default. "vi" is never returned, so Vietnamese is
        /// reached only through LanguageCode.
        /// </summary>
        private static string getLocaleStr()
        {
            string uiCulture = Thread.CurrentThread.CurrentUICulture.Name;
            string lang = string.Empty;

            switch (uiCulture)
            {
                case "ja-JP":
                    lang = "jp";
                    break;

                case "zh-CN":
                case "zh-HK":
                case "zh-MO":
                case "zh-SG":
                case "zh-TW":
                case "zh-CHS":
                case "zh-CHT":
                    lang = "ch";
                    break;

                case "ko-KR":
                    lang = "ko";
                    break;

                case "pt-PT":
                case "pt-BR":
                case "pl-PL":
                case "Cy-uz-UZ":
                case "Lt-uz-UZ":
                case "ru-RU":
                case "en-AU":
                case "en-BZ":
                case "en-CA":
                case "en-CB":
                case "en-IE":
                case "en-JM":
                case "en-NZ":
                case "en-PH":
                case "en-ZA":
                case "en-TT":
                case "en-GB":
                case "en-US":
                case "en-ZW":
                default:
                    lang = "en";
                    break;
            }

            return lang;
        }

        /// <summary>
        /// Images are read from the Resource_kr set whatever the language;
        /// ResourceManager.GetObject returns null for a name it does not hold.
        /// </summary>
        public static object getImage(string name)
        {
            return iCANVAS.Localization.Resources.Resource_kr.ResourceManager.GetObject(name);
        }

        public static string GetDefaultFont()
        {
            string defValue = "Segoe UI";

            string lang = string.IsNullOrEmpty(LanguageCode) ? getLocaleStr() : LanguageCode;

            // Upper-casing makes this match case-insensitive. Chinese and Vietnamese codes fall
            // through to Segoe UI.
            switch (lang.ToUpper())
            {
                case "JP":
                case "JA":
                    defValue = "Meiryo UI";
                    break;

                case "KR":
                case "KO":
                    defValue = "맑은 고딕";
                    break;

                default:
                    defValue = "Segoe UI";
                    break;
            }

            return defValue;
        }

    }
}
